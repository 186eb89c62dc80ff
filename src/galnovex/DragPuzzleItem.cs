/*
 * Lets the player drag a puzzle piece from a UI slot onto its place in the world. This UI object
 * is the slot, and the piece is a separate world transform. While in Stay, the piece is moved
 * every frame to the slot's position, converted through the UI camera and then the main camera. A
 * drag moves the piece under the first pointer. Releasing it close enough to the target animates
 * it into place and reports it to the puzzle. Otherwise the piece waits briefly, during which it
 * can be grabbed again, and then animates back to the slot. The transitions are driven by
 * _dragState, one Tween advanced in Update, and coroutines started by name, so renaming
 * DraggedToBack, DraggedToTarget or SmartWait breaks their string calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace galnovex
{
    public class DragPuzzleItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        public int _id;
        private string _shaderNoShadow = "Custom/MaskShader";
        private string _shaderWithShadow = "Custom/MaskShadowShader";

        private Vector3 _origScale;

        private Transform _dragObject;
        private Vector3 _dragTarget;

        private Camera _mainCamera;
        private Camera _uiCamera;

        /// <summary>
        /// Slot-sized scale of the piece. InitItem adjusts it for aspect ratio and scaleKoef, and
        /// it is restored whenever the piece returns to the slot.
        /// </summary>
        private Vector3 _buttonScale = new Vector3(0.9f, 0.9f, 0);

        private enum ItemState
        {
            Stay,
            Drag,
            Wait,
            Back,
            ToTarget,
        }

        private ItemState _dragState = ItemState.Stay;
        /// <summary>
        /// A single tween per item. It is cleared before each new animation is added, and Update
        /// advances it.
        /// </summary>
        private Tween tween = new Tween();

        public int Id { get { return _id; } }
        public float MaxDistanceToItem { get { return Game.SpaceRoot.Puzzle.MaxDistanceToItem; } }

        public void OnEnable()
        {
            var image = GetComponent<UnityEngine.UI.Image>();
            // A default Color has all four components at zero, so the slot's image becomes fully
            // transparent.
            image.color = new Color();
        }

        //---
        public void InitItem(Transform obj, Vector3 target, Vector2 scaleKoef)
        {
            // Flattens the target to z 0 so that drop distances are measured in the plane only.
            _dragObject = obj;
            _dragTarget = target;
            _dragTarget.z = 0;
            _mainCamera = Game.SpaceRoot.Camera;
            _uiCamera = Game.SpaceRoot.UICamera;

            _origScale = _dragObject.transform.lossyScale;
            // Keeps 0.9 on the longer axis and shrinks the other axis by the piece's aspect ratio.
            // For example, a lossy scale of (2,1) gives k 2 and a button scale of (0.9,0.45),
            // while (1,2) gives k 0.5 and (0.45,0.9). Both axes are then multiplied by scaleKoef.
            float k = _origScale.x / _origScale.y;
            _buttonScale.x *= k > 1 ? 1 : k;
            _buttonScale.y /= k > 1 ? k : 1;

            _buttonScale.x *= scaleKoef.x;
            _buttonScale.y *= scaleKoef.y;

            _dragObject.transform.localScale = _buttonScale;

            UpdatePlacePosition();
        }

        //---
        public void ChangeItem(DragPuzzleItem item)
        {
            // Takes over another slot's piece and clears that slot's reference, so only one slot
            // holds it. A null item or an empty slot leaves this slot empty instead.
            if (item == null ||  item._dragObject == null)
            {
                _dragObject = null;
                return;
            }

            _dragObject = item._dragObject;
            _dragTarget = item._dragTarget;
            _buttonScale = item._buttonScale;
            _origScale = item._origScale;
            item._dragObject = null;

            float timeToStay = 0.5f;
            Vector3 pos = GetButtonPosition();
            var parms = new List<TweenParam>()
            {
                new TweenParam { type = TweenType.X, initTime=0, endTime=timeToStay, endValue=pos.x, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeIn },
                new TweenParam { type = TweenType.Y, initTime=0, endTime=timeToStay, endValue=pos.y, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeInOut },
            };

            tween.clear();
            tween.addObjectTween(_dragObject.gameObject, parms, false);

            // The state is Back rather than Stay until DraggedToBack finishes, so
            // UpdatePlacePosition does not override the tween while the piece is flying to this
            // slot.
            _dragState = ItemState.Back;
            StartCoroutine("DraggedToBack", timeToStay);
        }

        //---
        public Transform GetDragged()
        {
            return _dragObject;
        }

        // Update is called once per frame
        void Update()
        {
            // Runs before the tween step so that a piece in Stay tracks its slot, for example
            // while the UI scrolls.
            UpdatePlacePosition();
            tween.update(Time.deltaTime);
        }

        //---
        public void OnBeginDrag(PointerEventData eventData)
        {
            Debug.Log("OnBeginDrag");
            bool isReadyToDrag = _dragState == ItemState.Stay || _dragState == ItemState.Wait;
            // Ignores pointer ids above 0, which are second and later touches, as well as pieces
            // that are mid-animation and empty slots.
            if (eventData.pointerId > 0 || !isReadyToDrag || _dragObject == null)
                return;

            // From Wait, cancelling SmartWait is enough: the piece is still at the drop point at
            // drag size, so the drag simply resumes from there. Only a fresh drag from the slot
            // snaps the piece to the pointer, turns on the shadow, scales it up to its original
            // size over 0.2 seconds and raises its render layer.
            if (_dragState == ItemState.Wait)
                StopCoroutine("SmartWait");
            else
            {
                SetDraggedPosition(eventData);
                ActiveShadow(true);

                float timeScaleUp = 0.2f;

                var parms = new List<TweenParam>()
                {
                    new TweenParam { type = TweenType.XSCALE, initTime=0, endTime=timeScaleUp, endValue=_origScale.x, offsetType=OffsetType.GLOBAL },
                    new TweenParam { type = TweenType.YSCALE, initTime=0, endTime=timeScaleUp, endValue=_origScale.y, offsetType=OffsetType.GLOBAL },
                };

                tween.clear();
                tween.addObjectTween(_dragObject.gameObject, parms, false);

                var layerRenderer = _dragObject.GetComponent<RendererLayer>();
                layerRenderer.UpdateLayerOrder(1);
            }

            _dragState = ItemState.Drag;
            Game.SpaceRoot.Puzzle.OnItemTake(this);
        }

        //---
        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.pointerId > 0 || _dragState != ItemState.Drag)
                return;

            SetDraggedPosition(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.pointerId > 0 || _dragState != ItemState.Drag)
                return;

            float timeToTarget = 0.2f;

            // Compared with z set to 0, matching the flattened _dragTarget.
            var dragedPosition = _dragObject.transform.position;
            dragedPosition.z = 0;

            float dist = (dragedPosition - _dragTarget).magnitude;
            // For example, with MaxDistanceToItem 1, a drop 0.6 away animates the piece onto the
            // target over 0.2 seconds and fades the shadow offset and alpha to zero. A drop 1.5
            // away enters Wait, and after TIME_TO_DRAG_BACK the piece goes back to the slot.
            if (dist < MaxDistanceToItem)
            {
                var parms = new List<TweenParam>()
                {
                    new TweenParam { type = TweenType.X, initTime=0, endTime=timeToTarget, initValue=dragedPosition.x, endValue=_dragTarget.x, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeOut },
                    new TweenParam { type = TweenType.Y, initTime=0, endTime=timeToTarget, initValue=dragedPosition.y, endValue=_dragTarget.y, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeOut },
                    new TweenParam { type = TweenType.XMATPARAM, initTime=0, endTime=timeToTarget, endValue=0, offsetType=OffsetType.GLOBAL, data="_ShadowOffset" },
                    new TweenParam { type = TweenType.YMATPARAM, initTime=0, endTime=timeToTarget, endValue=0, offsetType=OffsetType.GLOBAL, data="_ShadowOffset" },
                    new TweenParam { type = TweenType.AMATPARAM, initTime=0, endTime=timeToTarget, endValue=0, offsetType=OffsetType.GLOBAL, data="_ShadowColor" },
                };


                tween.clear();
                tween.addObjectTween(_dragObject.gameObject, parms, false);

                CatchInputs(false);

                // Outside Stay and Wait, further drag events are rejected.
                _dragState = ItemState.ToTarget;
                StartCoroutine("DraggedToTarget", timeToTarget);
            }
            else
            {
                CatchInputs(true);
                _dragState = ItemState.Wait;
                // Started by name so that OnBeginDrag can stop it with StopCoroutine("SmartWait")
                // if the player grabs the piece again during the wait.
                StartCoroutine("SmartWait", TIME_TO_DRAG_BACK);
            }
        }

        private const float TIME_TO_DRAG_BACK = 0.1f;

        //---
        private void SetDraggedPosition(PointerEventData data)
        {
            var position = _mainCamera.ScreenToWorldPoint(data.position);
            position.z = 0;
            _dragObject.transform.position = position;

            // With the magnet option, coming within half the drop distance ends the drag at once.
            // OnEndDrag then always takes its snap branch and switches to ToTarget, so the rest of
            // the drag's events are ignored.
            if (Game.UserPref.Data.useMagnet)
            {
                var dragedPosition = _dragObject.transform.position;
                float dist = (dragedPosition - _dragTarget).magnitude;
                if (dist < MaxDistanceToItem/2)
                {
                    OnEndDrag(data);
                }
            }
        }

        //---
        private Vector3 GetButtonPosition()
        {
            // Maps the slot's rect centre to world space, projects it to screen through the UI
            // camera, and converts it back into world space through the main camera.
            var rt = transform as RectTransform;
            var buttonPosition = rt.TransformPoint(rt.rect.center);
            var buttonScreenPosition = _uiCamera.WorldToScreenPoint(buttonPosition);
            buttonPosition = _mainCamera.ScreenToWorldPoint(buttonScreenPosition);
            return buttonPosition;
        }

        //---
        private void UpdatePlacePosition()
        {
            // Active only in Stay, so drags and tweens in every other state are not overwritten.
            if (_dragState != ItemState.Stay || _dragObject == null)
                return;            

            _dragObject.transform.position = GetButtonPosition(); 
        }

        //---
        private void ActiveShadow(bool shadow)
        {
            _dragObject.GetComponent<Renderer>().material.shader = Shader.Find(shadow ? _shaderWithShadow : _shaderNoShadow);
        }

        //---
        private void CatchInputs(bool flag)
        {
            // A scale of 30 on this object widens the area its rect covers for pointer events
            // during Wait. Scale 1 restores the normal slot.
            if (flag)
                transform.localScale = new Vector3(30, 30, 30);
            else
                transform.localScale = new Vector3(1, 1, 1);            
        }        

        //---
        IEnumerator DraggedToBack(float time)
        {
            yield return new WaitForSeconds(time);

            var layerRenderer = _dragObject.GetComponent<RendererLayer>();
            layerRenderer.UpdateLayerOrder(0);

            tween.clear();
            // Returns the piece to its slot scale and to Stay, after which UpdatePlacePosition
            // pins it to the slot every frame.
            _dragObject.transform.localScale = _buttonScale;
            _dragState = ItemState.Stay;
        }

        //---
        IEnumerator DraggedToTarget(float time)
        {
            yield return new WaitForSeconds(time);
                        
            var layerRenderer = _dragObject.GetComponent<RendererLayer>();
            layerRenderer.UpdateLayerOrder(0);

            tween.clear();
            // The state stays ToTarget here, so this slot no longer accepts drags unless
            // ChangeItem later gives it a piece.
            _dragObject.transform.localScale = _origScale;
            ActiveShadow(false);

            Game.SpaceRoot.Puzzle.OnItemInPlace(this);
        }

        //---
        IEnumerator SmartWait(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);          
            Vector3 pos = GetButtonPosition();
            float timeToStay = 0.5f;
            // The scale animates from the current world scale back to the slot scale, alongside
            // the move to the slot position.
            Vector3 curScale = _dragObject.transform.lossyScale;
            var parms = new List<TweenParam>()
            {
                new TweenParam { type = TweenType.X, initTime=0, endTime=timeToStay, endValue=pos.x, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeOut },
                new TweenParam { type = TweenType.Y, initTime=0, endTime=timeToStay, endValue=pos.y, offsetType=OffsetType.GLOBAL, easing = Easing.Sine.easeOut },
                new TweenParam { type = TweenType.XSCALE, initTime=0, endTime=timeToStay, initValue=curScale.x, endValue= _buttonScale.x, offsetType=OffsetType.GLOBAL },
                new TweenParam { type = TweenType.YSCALE, initTime=0, endTime=timeToStay, initValue=curScale.y, endValue= _buttonScale.y, offsetType=OffsetType.GLOBAL },
            };

            tween.clear();
            tween.addObjectTween(_dragObject.gameObject, parms, false);
            CatchInputs(false);
             _dragState = ItemState.Back;
            StartCoroutine("DraggedToBack", timeToStay);
        }
    }
}

/*
 * Lets the player drag _dragged onto _target and then calls StartActions. A touch down saves the
 * start position, moves every child sprite to the foreground sorting layer, and picks a mode from
 * the liteDrag preference. In lite mode the item tweens to the target by itself over one second.
 * In normal mode DoUpdate makes the item follow the touch until OnTouchUp. On release, a drop
 * closer than _maxDistanceToItem tweens the item onto the target and starts the actions; a drop
 * farther away tweens it back to the start and returns to Stay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
    public class DragActionController : ActionControllerBase
    {
        [SerializeField] 
        private Transform _dragged;
        [SerializeField]
        private Transform _target;
        /// <summary>
        /// Drop radius in world units. With the magnet preference on, the drag ends by itself at
        /// half this radius, which is 0.25 with the default 0.5.
        /// </summary>
        [SerializeField]
        private float _maxDistanceToItem = 0.5f;
        [SerializeField]
        private AudioClip _audioTakeItem;
        [SerializeField]
        private Animator _animator;
        [SerializeField, HideInInspector]
        private string _animStateStart;
        [SerializeField, HideInInspector]
        private string _animStateBack;

        private static readonly string notifyAnimName = "Notify_Drag";
        /// <summary>
        /// Sorting layer that every child sprite of the dragged item is switched to between
        /// ForwardLayers and RestoreLayers.
        /// </summary>
        private static readonly string foregroundLayerName = "Forward4";
        
        private Transform _currentDrag;
        private ItemState _dragState;
        private Vector3 _startPosition;
        /// <summary>
        /// Holds one name per child SpriteRenderer, in the order ForwardLayers found them.
        /// RestoreLayers matches names only by that position.
        /// </summary>
        private List<string> _savedLayers = new List<string>();
        /// <summary>
        /// One tween shared by all three movement coroutines. It advances only from DoUpdate.
        /// </summary>
        private Tween _tween = new Tween();

        /// <summary>
        /// Stay accepts a touch, Drag follows the finger, and DragLite and ToTarget are automatic
        /// tweens. Nothing in this class leaves WaitForFinish except OnEnable.
        /// </summary>
        private enum ItemState
        {
            Stay,
            Drag,
            DragLite,
            ToTarget,
            WaitForFinish
        }
        
        /// <summary>
        /// Makes the item draggable again each time the component is enabled, even after it has
        /// finished.
        /// </summary>
        private void OnEnable()
        {
            _dragState = ItemState.Stay;
        }
        
        protected override void OnTouchDown()
        {
            if(_started || _dragState != ItemState.Stay)
                return;

            if (_animator)
            {
                _animator.Play(_animStateStart);
            }
            
            Game.Sound.Play(_audioTakeItem);

            _currentDrag = _dragged;
            _startPosition = _currentDrag.transform.position;
            // Runs while _dragState is still Stay. If the magnet check inside fires, OnTouchUp
            // ignores it, so the first frame cannot complete the drop.
            UpdateDraggedPosition();
            ForwardLayers();
            
            if(Game.UserPref.Data.liteDrag)
            {
                _dragState = ItemState.DragLite;
                StartCoroutine(DragLiteMode());
            }
            else
            {
                _dragState = ItemState.Drag;
            }
        }

        protected override void OnTouchUp()
        {
            if(_dragState != ItemState.Drag)
                return;
                
            _tween.clear();
            
            Vector3 pos = _currentDrag.position;
            Vector3 target = _target.position;
            // Example: an item at (1, 0) and a target at (1.3, 0.4) are exactly 0.5 apart. That is
            // not below the default 0.5, so the item goes back.
            float distance = (pos - target).magnitude;
            // Both coroutines set ToTarget before their first yield, so a repeated OnTouchUp
            // returns early.
            if (distance < _maxDistanceToItem)
                StartCoroutine(DragToTarget());
            else
                StartCoroutine(DragToBack());
        }

        protected override void DoUpdate()
        {
            if(_dragState == ItemState.Drag)
                UpdateDraggedPosition();

            _tween.update(Time.deltaTime);
        }
        
        /// <summary>
        /// Pins the item to the touch point. With useMagnet on, it calls OnTouchUp once the item is
        /// within half the drop radius; that distance is also inside the full radius, so
        /// DragToTarget runs.
        /// </summary>
        private void UpdateDraggedPosition()
        {
            if(!TouchActive())
                return;
            
            _currentDrag.transform.position = TouchPosition();
            
            if(!Game.UserPref.Data.useMagnet)
                return;
                
            Vector3 pos = _currentDrag.position;
            Vector3 target = _target.position;
            float distance = (pos - target).magnitude;
            if (distance < _maxDistanceToItem / 2)
                OnTouchUp();
        }
        
        /// <summary>
        /// Tweens X and Y toward the target position captured now. The tween starts 0.1 s late when
        /// an animator exists and ends at one second; the coroutine waits that long before
        /// restoring layers and starting the actions.
        /// </summary>
        private IEnumerator DragLiteMode()
        {
            float waitTime = _animator ? 0.1f : 0f;
            float time = 1f;
            Vector3 targetPos = _target.position;

            List<TweenParam> parms = new List<TweenParam>
            {
                new TweenParam()
                {
                    type = TweenType.X, initTime = waitTime, endTime = time, endValue = targetPos.x,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                },
                new TweenParam()
                {
                    type = TweenType.Y, initTime = waitTime, endTime = time, endValue = targetPos.y,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                }
            };

            _tween.addObjectTween(_currentDrag.gameObject, parms);

            _dragState = ItemState.DragLite;

            yield return new WaitForSeconds(time);

            RestoreLayers();
            StartActions();

            _dragState = ItemState.WaitForFinish;
        }
        
        /// <summary>
        /// Tweens the item back to the position saved at touch down in 0.4 s. It then reopens the
        /// item to touches, restores the layers and plays _animStateBack.
        /// </summary>
        private IEnumerator DragToBack()
        {
            float time = 0.4f;
            List<TweenParam> parms = new List<TweenParam>
            {
                new TweenParam()
                {
                    type = TweenType.X, endTime = time, endValue = _startPosition.x,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                },
                new TweenParam()
                {
                    type = TweenType.Y, endTime = time, endValue = _startPosition.y,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                }
            };

            _tween.addObjectTween(_currentDrag.gameObject, parms);

            _dragState = ItemState.ToTarget;
            yield return new WaitForSeconds(time);

            _dragState = ItemState.Stay;

            RestoreLayers();
            if (_animator)
            {
                _animator.Play(_animStateBack);
            }
        }

        /// <summary>
        /// Snaps the released item onto the target in 0.3 s, restores the layers and calls
        /// StartActions. WaitForFinish then blocks further touches.
        /// </summary>
        private IEnumerator DragToTarget()
        {
            float time = 0.3f;
            Vector3 targetPos = _target.position;

            List<TweenParam> parms = new List<TweenParam>
            {
                new TweenParam()
                {
                    type = TweenType.X, endTime = time, endValue = targetPos.x,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                },
                new TweenParam()
                {
                    type = TweenType.Y, endTime = time, endValue = targetPos.y,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                }
            };

            _tween.addObjectTween(_currentDrag.gameObject, parms);

            _dragState = ItemState.ToTarget;

            yield return new WaitForSeconds(time);

            RestoreLayers();
            StartActions();

            _dragState = ItemState.WaitForFinish;
        }

        public override bool HasNotify()
        {
            return true;
        }
        
        /// <summary>
        /// Places notifyObject on this controller and tweens it toward the target between tween
        /// times 1 and 2. It restarts Notify_Drag from its first frame; layer -1 picks the first
        /// layer that has that state.
        /// </summary>
        public override void ShowNotify(Animator notifyObject)
        {
            notifyObject.transform.position = transform.position;
            
            Vector3 pos = _target.transform.position;

            TweenObject tweenObject = notifyObject.GetComponent<TweenObject>();
            List<TweenParam> parms = new List<TweenParam>
            {
                new TweenParam()
                {
                    type = TweenType.X, initTime = 1, endTime = 2, endValue = pos.x,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                },
                new TweenParam()
                {
                    type = TweenType.Y, initTime = 1, endTime = 2, endValue = pos.y,
                    offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
                }
            };

            tweenObject.AddTween(parms);

            Animator anim = notifyObject.GetComponent<Animator>();
            anim.Play(notifyAnimName, -1, 0f);
        }

        /// <summary>
        /// Saves each child SpriteRenderer's sorting layer, inactive children included, and then
        /// moves all of them to the foreground layer.
        /// </summary>
        private void ForwardLayers()
        {
            _savedLayers.Clear();
            
            SpriteRenderer[] drawers = _currentDrag.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < drawers.Length; i++)
            {
                _savedLayers.Add(drawers[i].sortingLayerName);
                drawers[i].sortingLayerName = foregroundLayerName;
            }
        }

        /// <summary>
        /// Expects the same renderers, in the same order and number, as ForwardLayers saw.
        /// </summary>
        private void RestoreLayers()
        {
            SpriteRenderer[] drawers = _currentDrag.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < drawers.Length; i++)
            {
                drawers[i].sortingLayerName = _savedLayers[i];
            }
        }
    }
}

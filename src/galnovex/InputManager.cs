/*
 * Turns the first touch into pointer events for the game's event system. Each frame Update samples
 * whether the touch is down and where it is, finds the frontmost trigger collider under it, and
 * compares this with the stored state for that touch. Only when the touch changes between down and
 * up does it send OnInputDown, OnInputUp and, for a short press that barely moved, OnInputClick,
 * all on the INPUT channel. The static helpers read Input.touches and remember the last position,
 * so a released touch still reports where it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace galnovex
{
    public class InputManager : MonoBehaviour
    {
        static private int touchCount = 1;
        static private Vector2[] touchPos = new Vector2[touchCount];

        private Camera _camera;

        /// <summary>
        /// One slot per touch, holding the state as of the last down or up change; Update compares
        /// against it and overwrites it only on a change.
        /// </summary>
        private InputHit[] _clickResults = new InputHit[10];
        private bool _showDebug = false;

        private void SendEvent(string evt, GameObject obj, InputHit hit)
        {
            Game.Events.Call(evt, this, new InputEventArgs(obj, hit), "INPUT");
        }

        void Start()
        {
            _camera = GetComponent<Camera>();
        }

        void Update()
        {
            for (int i = 0; i < touchCount; ++i)
            {
                bool pointerOverGUI = false;

                if (EventSystem.current)
                {
                    pointerOverGUI = EventSystem.current.IsPointerOverGameObject(i);
                }

                InputHit current = new InputHit();
                current.active = GetTouchDown(i);
                current.clickPosition = GetTouchPosition(i);
                current.touchId = i;

                current.clickedObject = GetFrontmostRaycastHit(current.clickPosition);

                // While the touch is held, the slot's activePosition follows the pointer each
                // frame, but its clickPosition stays at the position recorded on the press frame;
                // the click test below compares the two.
                if (current.active)
                {
                    _clickResults[i].activePosition = current.clickPosition;
                }

                InputHit last = _clickResults[i];

                if (last.active != current.active)
                {
                    if (current.active)
                    {
                        // Presses on a UI element send no OnInputDown and leave activeStartTime
                        // unset, yet their release still sends OnInputUp if a collider was under
                        // the pointer.
                        if (!pointerOverGUI)
                        {
                            if (_showDebug)
                            {
                                Debug.Log("OnInputDown - " + current.clickedObject);
                            }

                            SendEvent("OnInputDown", current.clickedObject, current);

                            if (current.clickedObject)
                            {
                                current.activeStartTime = Time.realtimeSinceStartup;
                            }
                        }
                    }

                    if (!current.active && last.clickedObject)
                    {
                        if (_showDebug)
                        {
                            Debug.Log("OnInputUp - " + last.clickedObject);
                        }

                        SendEvent("OnInputUp", last.clickedObject, current);

                        // A click needs a release within 0.4 seconds of the press and less than 50
                        // screen pixels of travel; for example, a 0.3 second tap that moved 20
                        // pixels qualifies.
                        if (Time.realtimeSinceStartup - last.activeStartTime < 0.4f)
                        {
                            if ((last.activePosition - last.clickPosition).magnitude < 50)
                            {
                                if (_showDebug)
                                {
                                    Debug.Log("OnInputClick - " + last.clickedObject);
                                }

                                SendEvent("OnInputClick", last.clickedObject, current);
                            }
                        }
                    }
                    else if (!current.active)
                    {
                        SendEvent("OnInputUp", null, current);
                    }

                    _clickResults[i] = current;
                }
            }

        }

        /// <summary>
        /// Once the touch disappears from Input.touches, the last cached position for that index is
        /// returned instead.
        /// </summary>
        static public Vector3 GetTouchPosition(int touchID = 0)
        {
            if (Input.touches.Length > touchID)
            {
                Vector2 position = Input.touches[touchID].position;
                touchPos[touchID] = position;
                return position;
            }

            return touchPos[touchID];
        }

        /// <summary>
        /// Ended counts as down here; only a Canceled phase or no touch at all reports up.
        /// </summary>
        static public bool GetTouchDown(int touchID)
        {
            if (Input.touches.Length > touchID)
            {
                return Input.touches[touchID].phase != TouchPhase.Canceled;
            }

            return false;
        }

        protected struct OrderData
        {
            public OrderData(int layer, int order, int index)
            {
                _layer = layer;
                _order = order;
                _index = index;
            }

            public int _layer;
            public int _order;
            public int _index;
        }

        private RaycastHit2D[] _raycastHitCache = new RaycastHit2D[10];
        private List<OrderData> _orderDataCache = new List<OrderData>();

        private OrderData GetOrderData(GameObject obj, int index)
        {
            int layer = int.MinValue;
            int order = int.MinValue;

            SpriteRenderer spriteRenderer = obj.GetComponentInParent<SpriteRenderer>();
            if (spriteRenderer)
            {
                layer = spriteRenderer.sortingLayerID;
                order = spriteRenderer.sortingOrder;
            }

            return new OrderData(layer, order, index);
        }

        /// <summary>
        /// A linecast from a point to itself finds colliders overlapping that world point, at most
        /// ten because of the cache size, and non-trigger hits are dropped. The remaining hits are
        /// sorted by sorting layer ID and then sorting order, both descending, and the first one
        /// wins: hits scoring (0, 5) and (0, 2) pick the order 5 object. Hits with no
        /// SpriteRenderer on themselves or a parent score int.MinValue and lose to any hit that has
        /// one.
        /// </summary>
        private GameObject GetFrontmostRaycastHit(Vector2 pos)
        {
            _orderDataCache.Clear();

            Vector3 worldPoint = _camera.ScreenToWorldPoint(pos);
            int hitCount = Physics2D.LinecastNonAlloc(worldPoint, worldPoint, _raycastHitCache);
            RaycastHit2D[] hits = _raycastHitCache.Take(hitCount).Where(x => x.collider.isTrigger).ToArray();

            if (hits.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < hits.Length; i++)
            {
                OrderData current = GetOrderData(hits[i].collider.gameObject, i);
                _orderDataCache.Add(current);
            }

            _orderDataCache.Sort((x, y) =>
            {
                int temp = y._layer.CompareTo(x._layer);
                if (temp == 0)
                {
                    temp = y._order.CompareTo(x._order);
                }
                return temp;
            });

            int index = _orderDataCache.First()._index;

            return hits[index].collider.gameObject;
        }
    }
}

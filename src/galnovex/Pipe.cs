/*
 * A grid pipe piece whose four openings are stored unrotated in _initDirections, in the order
 * Left, Top, Right, Bottom, and are read through the current quarter-turn rotation. It finds its
 * WaterAndPipesController among its parent's hierarchy. It asks that controller for a world
 * position when CellPos changes and forwards presses to it. The controller sets
 * InstigatorDirection while tracing water and then calls Flow.
 */
using UnityEngine;

namespace galnovex
{
    public class Pipe : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private IntVector2 _cellPos;
        [SerializeField, HideInInspector]
        private int _rotation;

        private Direction _instigatorDirection;
        /// <summary>
        /// Side d at rotation r reads slot (r + d) % 4. Indexes must be non-negative, because the
        /// C# remainder keeps the sign.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool[] _initDirections = new bool[4];

        public Direction InstigatorDirection
        {
            set { _instigatorDirection = value; }
        }
        
        public WaterAndPipesController Controller
        {
            // Searches the parent itself and its active descendants, this pipe included. Returns
            // null when the pipe has no parent.
            get { return transform.parent ? transform.parent.GetComponentInChildren<WaterAndPipesController>() : null; }
        }

        private bool[] InitDirections
        {
            get
            {
                // Replaces a serialized array of any other length with a fresh all-false one,
                // which drops the stored openings.
                if (_initDirections.Length != 4)
                    _initDirections = new bool[4];
                
                return _initDirections;
            }
        }

        public int Rotation
        {
            get { return _rotation; }
            set
            {
                // Example: Rotation = 5 stores 1 and sets the z angle to 90 degrees.
                _rotation = value % 4;
                float angle = _rotation * 90f;
                Vector3 euler = transform.eulerAngles;
                euler.z = angle;
                transform.eulerAngles = euler;
            }
        }

        public bool Left
        {
            // Example: at rotation 1, Left reads slot 1 (the unrotated Top) and Right reads slot
            // 3.
            get { return GetInitDirection(_rotation); }
            set { SetInitDirection(_rotation, value); }
        }

        public bool Top
        {
            get { return GetInitDirection(_rotation + (int)Direction.Top); }
            set { SetInitDirection(_rotation + (int)Direction.Top, value); }
        }

        public bool Right
        {
            get { return GetInitDirection(_rotation + (int)Direction.Right); }
            set { SetInitDirection(_rotation + (int)Direction.Right, value); }
        }
         
        public bool Bottom
        {
            get { return GetInitDirection(_rotation + (int)Direction.Bottom); }
            set { SetInitDirection(_rotation + (int)Direction.Bottom, value); }
        } 

        public void SetInitDirection(int index, bool value)
        {
            // public для возможогсти установки значений в инспекторе
            int iClamped = index % 4;
            
            InitDirections[iClamped] = value;
        }
        
        public bool GetInitDirection(int index)
        {
            int iClamped = index % 4;            

            return InitDirections[iClamped];
        }

        public bool GetCurDirection(int index)
        {
            return GetInitDirection(_rotation + index);
        }

        public void Flow()
        {
            Animator animator = GetComponent<Animator>();
            // Maps the entry side through the rotation and plays the animator state named after
            // that Direction. For example, entry Left (0) at Rotation 2 plays "Right".
            int index = ((int) _instigatorDirection + Rotation) % 4; 
            string anim = ((Direction) index).ToString();
            animator.Play(anim);
        }
        
        public IntVector2 CellPos
        {
            get { return _cellPos; }
            set
            {
                _cellPos = value;
                // Without a controller only the stored cell changes; the transform stays where it
                // is.
                if(Controller == null)
                    return;

                transform.position = Controller.PipePosition(_cellPos);
            }
        }
        
        private void OnEnabled()
        {
        }

        protected virtual void OnDrawGizmos()
        {
            if (Controller == null)
                return;
        }

        private void OnInputDown(InputHit hit)
        {
            if(Controller)
                Controller.OnPipeClick(this);
        }
        
        public enum Direction
        {
            Left,
            Top,
            Right,
            Bottom
        }
    }
}

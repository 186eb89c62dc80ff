/*
 * Runs a pipe-rotation puzzle on a grid of Pipe children under _holder. A click, accepted only in
 * Stay, tweens the pipe a quarter turn in 0.3 s, commits its Rotation and rebuilds the water route
 * from the start cell. The route is a list of depth levels, filled by a depth-first walk over
 * neighbours whose facing sides are both open. If the route holds the end pipe and that pipe is
 * open on the end side, WaterFlow plays each level's Flow in turn and then calls StartActions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
    public class WaterAndPipesController : ActionControllerBase
    {
        [SerializeField]
        private Transform _holder;
        [SerializeField]
        private IntVector2 _gridSize;
        [SerializeField]
        private float _cellSize;
        /// <summary>
        /// Gives the cell the water enters and the side index, in Direction order, that must be
        /// open there. _cellEnd uses the same pair for the exit.
        /// </summary>
        [SerializeField]
        private CellStartEnd _cellStart;
        [SerializeField]
        private CellStartEnd _cellEnd;
        [SerializeField]
        private AudioClip _audioRotate;
        [SerializeField]
        private AudioClip _audioFillWater;

        private State _state;

        /// <summary>
        /// Every MakeRoute call clears and reuses this list, and WaterFlow iterates it.
        /// WaitForFinish blocks clicks, so the list is not rebuilt while water is flowing.
        /// </summary>
        private List<List<Pipe>> _tempRoute = new List<List<Pipe>>();

        private Tween _tween = new Tween();

        [Serializable]
        private struct CellStartEnd
        {
            [SerializeField]
            public IntVector2 cellPos;
            [Range(0, 3), SerializeField]
            public int rotation;
        }
        
        private enum State
        {
            Stay,
            Rotation,
            WaitForFinish
        }

        public IntVector2 GridSize
        {
            get { return _gridSize; }
        }

        /// <summary>
        /// Collected again on each read and holds only active Pipe children, so every GetPipe call
        /// scans the hierarchy anew.
        /// </summary>
        public Pipe[] Pipes
        {
            get
            {
                if (_holder == null)    // для открытия сцены, когда _holder неизвестен, т.к. кэширование
                    return new Pipe[0];

                Pipe[] pipes = _holder.GetComponentsInChildren<Pipe>();
                return pipes;
            }
        }

        public float GridWidth
        {
            get { return _gridSize.x * _cellSize; }
        }

        public float GridHeight
        {
            get { return _gridSize.y * _cellSize; }
        }
        
        public void Update()
        {
            _tween.update(Time.deltaTime);
        }
        
        public void OnPipeClick(Pipe pipe)
        {
            if(_started || !IsAwake)
                return;

            if (_state != State.Stay)
                return;

            StartCoroutine(RotatePipe(pipe));
        }
        
        public Pipe GetPipe(IntVector2 cellPos)
        {
            // Returns the first pipe on the cell, or null when there is none.
            return Array.Find(Pipes, p => p.CellPos.Equals(cellPos));
        }

        public bool IsEmptyCell(IntVector2 cellPos)
        {
            return GetPipe(cellPos) == null;
        }

        /// <summary>
        /// Puts row 0 at the top. Example: a 4x3 grid with cell size 1 and the controller at the
        /// origin gives cell (0, 0) at (-1.5, 1.0) and cell (3, 2) at (1.5, -1.0).
        /// </summary>
        public Vector3 PipePosition(IntVector2 cellPos)
        {
            Vector3 pos = transform.position;
            float x = pos.x - GridWidth / 2f;
            float y = pos.y - GridHeight / 2f;

            pos.x = x + _cellSize * cellPos.x + _cellSize / 2f;
            pos.y = y + GridHeight - (_cellSize * cellPos.y + _cellSize / 2f);

            return pos;
        }
        
        private bool FindPipeInRoute(List<List<Pipe>> route, Pipe pipe, int depthLevel = -1)
        {
            if (depthLevel != -1)
            {
                List<Pipe> p = route[depthLevel];
                return p.IndexOf(pipe) > -1;
            }

            for (int i = 0; i < route.Count; i++)
            {
                List<Pipe> p = route[i];
                if (p.IndexOf(pipe) > -1)
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Refuses a pipe that is already on any level, which ends the walk on loops. A level is
        /// appended only when depthLevel equals Count; each recursion goes one past a level that
        /// already exists.
        /// </summary>
        private bool AddPipeToRoute(List<List<Pipe>> route, int depthLevel, Pipe pipeToAdd)
        {
            if (FindPipeInRoute(route, pipeToAdd))
                return false;

            if (route.Count == depthLevel)
                route.Add(new List<Pipe>());

            List<Pipe> p = route[depthLevel];
            p.Add(pipeToAdd);

            return true;
        }
        
        private List<List<Pipe>> MakeRoute()
        {
            _tempRoute.Clear();

            Pipe pipe = GetPipe(_cellStart.cellPos);
            if (pipe == null)
                return _tempRoute;

            int depth = 0;
            // The start pipe must be open on the entry side. Otherwise the route stays empty and
            // no match is possible.
            if (pipe.GetCurDirection(_cellStart.rotation))
                FindPipeNeighbors(_tempRoute, depth, pipe, (Pipe.Direction) _cellStart.rotation);
            
            return _tempRoute;
        }
        
        /// <summary>
        /// A pipe's level is the recursion depth at which it is first reached, not its shortest
        /// distance. When two paths exist, the one searched first sets it, in the order left,
        /// right, top, bottom.
        /// </summary>
        private void FindPipeNeighbors(List<List<Pipe>> route, int depthLevel, Pipe pipe, Pipe.Direction instigatorDir)
        {
            if(AddPipeToRoute(route, depthLevel, pipe) == false)
                return;
            
            pipe.InstigatorDirection = instigatorDir;
            
            IntVector2 cellPos = pipe.CellPos;
            Pipe left = GetPipe(new IntVector2(cellPos.x - 1, cellPos.y));
            Pipe top = GetPipe(new IntVector2(cellPos.x, cellPos.y - 1));
            Pipe right = GetPipe(new IntVector2(cellPos.x + 1, cellPos.y));
            Pipe bottom = GetPipe(new IntVector2(cellPos.x, cellPos.y + 1)); 

            depthLevel++;
            
            // A link needs both facing sides open. Water then enters the left neighbour through
            // its Right side.
            if (left && pipe.Left && left.Right)
                FindPipeNeighbors(route, depthLevel, left, Pipe.Direction.Right);
            
            if (right && pipe.Right && right.Left)
                FindPipeNeighbors(route, depthLevel, right, Pipe.Direction.Left);
            
            if (top && pipe.Top && top.Bottom)
                FindPipeNeighbors(route, depthLevel, top, Pipe.Direction.Bottom);

            if (bottom && pipe.Bottom && bottom.Top)
                FindPipeNeighbors(route, depthLevel, bottom, Pipe.Direction.Top);
        }

        private bool CheckForMatch(List<List<Pipe>> route)
        {
            Pipe pipe = GetPipe(_cellEnd.cellPos);
            if (pipe == null)
                return false;
            
            bool match = FindPipeInRoute(route, pipe);
            // The end pipe must be reached and also be open on the _cellEnd side.
            return match && pipe.GetCurDirection(_cellEnd.rotation);
        }

        private IEnumerator RotatePipe(Pipe pipe)
        {
            _state = State.Rotation;
            float rotateTime = 0.3f;
            // Example: Rotation 3 tweens to 360 degrees. Rotation++ then stores 0 and sets z to 0,
            // which is the same pose.
            float angle = (pipe.Rotation + 1) * 90f;
            
            List<TweenParam> parms = new List<TweenParam>
            {new TweenParam {
                type = TweenType.ZEULER, endTime = rotateTime, endValue = angle,
                offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
            }};

            _tween.addObjectTween(pipe.gameObject, parms);
            
            Game.Sound.Play(_audioRotate);
            
            yield return new WaitForSeconds(rotateTime);

            _tween.clear();

            // Set before the route check, so clicks resume unless the puzzle is solved.
            _state = State.Stay;
            pipe.Rotation++;
            
            List<List<Pipe>> route = MakeRoute();
            bool match = CheckForMatch(route);
            
            if (match)
            {
                _state = State.WaitForFinish;
                StartCoroutine(WaterFlow(route));
            }
        }
        
        /// <summary>
        /// Waits 0.5 s, plays the fill sound, then flows one level every 0.5 s. With 5 levels,
        /// StartActions comes 3 s after the match.
        /// </summary>
        private IEnumerator WaterFlow(List<List<Pipe>> route)
        {
            yield return new WaitForSeconds(0.5f);
            
            Game.Sound.Play(_audioFillWater);
            
            for (int depth = 0; depth < route.Count; depth++)
            {
                List<Pipe> pipes = route[depth];
                foreach (Pipe pipe in pipes)
                    pipe.Flow();

                yield return new WaitForSeconds(0.5f);
            }

            StartActions();
        }
    }
}

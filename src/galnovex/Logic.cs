/*
 * Drives a level as a sequence of stages made of ActionControllerBase children. Only non-permanent
 * controllers whose StageOrder matches the current stage are awake, and when the last one of a
 * stage finishes, the next stage is woken. It also shows a hint on a random current-stage
 * controller after 15 seconds without a non-permanent action starting or finishing.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace galnovex
{
    public class Logic : MonoBehaviour
    {
        private enum EIngameState
        {
            Active = 0,
            Wait = 1,
            Win = 2
        }

        [SerializeField]
        private Animator _notify = null;

        private float _timeToNotify = 0.0f;

        private readonly float _timeInterval = 15.0f;
        private EIngameState _curState = EIngameState.Active;

        private int _curStageOrder;

        public void Init()
        {
            UpdateActiveControllers();
            ResetNotify();
        }

        public void Update()
        {
            if (_curState == EIngameState.Win)
            {
                UpdateWinScreen();
                return;
            }

            UpdateNotify();
        }

        public void OnActionStarted(ActionControllerBase controller)
        {
            if (controller.IsPermanent)
            {
                return;
            }

            ResetNotify();
        }

        public void OnActionFinished(ActionControllerBase controller)
        {
            if (controller.IsPermanent)
            {
                return;
            }

            // DestroyImmediate removes the component at once, so the recount below no longer finds
            // it, while the GameObject itself is only destroyed at the end of the frame.
            GameObject.Destroy(controller.gameObject);
            GameObject.DestroyImmediate(controller);

            // Advances at most one stage per finished action; if the next stage has no
            // non-permanent controllers, WinLevel is called.
            if (!UpdateActiveControllers())
            {
                _curStageOrder++;
                if (!UpdateActiveControllers())
                {
                    WinLevel();
                }
            }

            ResetNotify();
        }

        private void ResetNotify()
        {
            _timeToNotify = _timeInterval;
        }

        private void UpdateNotify()
        {
            _timeToNotify -= Time.deltaTime;
            if (_timeToNotify > 0)
            {
                return;
            }

            // When no controller qualifies, the timer is not reset, so the search repeats every
            // frame until one does.
            ActionControllerBase[] list =
                GetComponentsInChildren<ActionControllerBase>().Where(c => c.StageOrder == _curStageOrder && c.HasNotify()).ToArray();

            if (!list.Any())
            {
                return;
            }

            int rand = UnityEngine.Random.Range(0, list.Length);
            ActionControllerBase target = list[rand];
            target.ShowNotify(_notify);
            ResetNotify();
        }

        private bool UpdateActiveControllers()
        {
            bool result = false;

            // Inactive children are included so that controllers of later stages are found and can
            // be woken. The result is true only if the current stage has a non-permanent
            // controller.
            ActionControllerBase[] list = GetComponentsInChildren<ActionControllerBase>(true);

            foreach (ActionControllerBase c in list)
            {
                bool allowed = c.StageOrder == _curStageOrder;
                if (!c.IsPermanent)
                {
                    c.IsAwake = allowed;

                    result |= allowed;
                }
            }

            return result;
        }

        private void SetLogicState(EIngameState st)
        {
            _curState = st;
        }

        private void WinLevel()
        {
        }

        private void UpdateWinScreen()
        {
            return;
        }

        private IEnumerator GoToNextLevel()
        {
            yield return new WaitForSeconds(10f);
        }
    }
}

/*
 * Runs a simple state machine: states are registered under integer keys, SetState ends the current
 * state and begins the chosen one, and each frame the current state's callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateObject : MonoBehaviour
{
    public State _state;
    private Dictionary<Int32, State> _states = new Dictionary<Int32, State>();

    public void AddState(Int32 state, State.StateCallback callback)
    {
        // Registering the same key again replaces the earlier state.
        _states[state] = new State() {stateCallback = callback};
    }

    public void SetState(int cur)
    {
        if (_state != null)
        {
            _state.OnFinish();
        }
        // An unregistered key throws here, after the old state has already received OnFinish.
        _state = _states[cur];
        _state.OnBegin();
    }

    void Update()
    {
        if (_state != null)
        {
            _state.Update();
        }
    }

    public class State
    {
        public delegate void StateCallback();

        public StateCallback stateCallback;

        public void OnBegin()
        {

        }

        public void OnFinish()
        {

        }

        public void OnUpdate()
        {

        }

        public void Update()
        {
            OnUpdate();
            if (stateCallback != null)
            {
                stateCallback();
            }
        }
    }
}

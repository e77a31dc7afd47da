/*
 * Cycles a traffic light green, yellow, red and back to green, showing each state as a child of an
 * ObjectSequence. Update adds frame time to timer and switches state once the current state's
 * duration passes. ChangeState resets the timer, and Init starts the cycle on green.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class TrafficLight : MonoBehaviour
{
    [SerializeField] private ObjectSequence lightSequence;
    [SerializeField] private float redDuration = 10f;
    [SerializeField] private float yellowDuration = 2f;
    [SerializeField] private float greenDuration = 10f;

    private float timer;
    [SerializeField] private LightState currentState;

    /// <summary>
    /// Reads the state from the sequence's shown child, not from currentState, so LightState values
    /// must match child indices; the setter writes only the field.
    /// </summary>
    public LightState CurrentState { get => (LightState)lightSequence.CurrentChildIndex; private set => currentState = value; }
    
    public void Init()
    {
        CurrentState = LightState.Green;
        ChangeState(currentState);
    }

    private void Update()
    {
        timer += Time.deltaTime;

        switch (CurrentState)
        {
            case LightState.Red:
                if (timer >= redDuration)
                {
                    ChangeState(LightState.Green);
                }
                break;
            case LightState.Yellow:
                if (timer >= yellowDuration)
                {
                    ChangeState(LightState.Red);
                }
                break;
            case LightState.Green:
                if (timer >= greenDuration)
                {
                    ChangeState(LightState.Yellow);
                }
                break;
        }
    }

    private void ChangeState(LightState newState)
    {
        currentState = newState;
        timer = 0;

        if (lightSequence != null)
        {
            lightSequence.setCurrentChildIndex((int)newState);          
        }
    }
}

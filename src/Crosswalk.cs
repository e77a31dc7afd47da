/*
 * Starts all its traffic lights after a random 1 to 3 second delay, so crosswalks fall out of
 * step. It reports its state from the first light alone.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

public class Crosswalk : MapElement
{
    [SerializeField]
    private TrafficLight[] trafficLights;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        foreach (var light in trafficLights)
        {
            light.Init();
        }
    }

    public LightState CurrentState
    {
        get
        {
            return trafficLights[0].CurrentState;
        }
    }
}

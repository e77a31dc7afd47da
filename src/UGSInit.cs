/*
 * Raises UGSInitComplete with true once, on the first Update; handlers added after that frame
 * never receive it.
 */
using UnityEngine;
using UnityEngine.Events;

public class UGSInit : MonoBehaviour
{
    private bool dispatched;

    public event UnityAction<bool> UGSInitComplete;


    public async void Start()
    {
    }

    private void Update()
    {
        if (!dispatched)
        {
            dispatched = true;
            UGSInitComplete?.Invoke(true);
        }
    }
}

/*
 * Stores the debug flag passed to each new toppage mediator.
 */
using UnityEngine;

public class HTMLToppageMediatorBase : MonoBehaviour
{
    protected bool bDebug;

    public void setDebug( bool isDebug ) { bDebug = isDebug; }
}

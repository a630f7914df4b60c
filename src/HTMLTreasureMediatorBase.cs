/*
 * Adds a settable debug flag to HTMLCore for treasure mediators.
 */
using UnityEngine;

public class HTMLTreasureMediatorBase : HTMLCore
{
    protected bool bDebug;

    public void setDebug( bool isDebug ) { bDebug = isDebug; }
}

/*
 * Registers the ServerExample scene, which declares a ServerExample object and a ServerConnection
 * object.
 */
using Net;
using UnityEngine;

public static partial class Tables
{
    static partial void RegisterDemo()
    {
        Engine.Scenes["ServerExample"] = () =>
        {
            Engine.Declare("ServerExample", typeof(ServerExample));
            Engine.Declare("ServerConnection", typeof(ServerConnection));
        };
    }
}

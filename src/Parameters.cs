/*
 * Wraps an object array so several values travel in one SendMessage argument.
 */
using UnityEngine;

public class Parameters {

    public object[] ArrayParameter;

    public Parameters(params object[] args) 
    {
        ArrayParameter = args;
    }
}

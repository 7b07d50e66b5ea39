/*
 * Delegate for callbacks that receive a finished WWW request and a caller-supplied object.
 */
using UnityEngine;

public delegate void WebAsyncCallback(WWW www, object obj);

/*
 * Delegate types for parameterless callbacks and for callbacks taking an SSceneController.
 */
using UnityEngine;

namespace ElroLin
{
    public delegate void CallbackDelegate();

    public delegate void SceneCallbackDelegate(SSceneController ctrl); 
}

/*
 * Scene manager subclass holding serialized music and build-version fields; Awake only defers to
 * the base.
 */
using ElroLin;

using UnityEngine;
using UnityEngine.UI;

public class EkRootSceneManager : ElroLin.SceneManager
{
	[SerializeField] AudioClip bgm;
	[SerializeField] string buildVersion = "1.0.0";

	protected override void Awake ()
	{
		base.Awake ();
	}
}

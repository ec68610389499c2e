/*
 * Holds the images that EkWordDropRobot shows, one per step.
 */
using System.Collections.Generic;
using UnityEngine;

public class EkWordDropWater : MonoBehaviour
{
	public List<GameObject> dropWaterList;
}

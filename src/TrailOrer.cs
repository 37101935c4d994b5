/*
 * Puts the attached TrailRenderer at sorting order 0 when the object wakes.
 */
using UnityEngine;
/// <summary>
/// 拖尾层级
/// </summary>
public class TrailOrer : MonoBehaviour 
{
	public void Awake() 
	{
		gameObject.GetComponent<TrailRenderer>().sortingOrder = 0;
	}
}

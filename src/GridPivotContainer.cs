/*
 * Holds a pivot Transform and a lateral flag, both set in the Inspector, and exposes them through
 * getters.
 */
using UnityEngine;

internal class GridPivotContainer : MonoBehaviour
{
	[SerializeField]
	private Transform gridPivot;

	[SerializeField]
	private bool isLateral;

	public Transform GetGridPivot()
	{
		return this.gridPivot;
	}

	public bool GetIsLateral()
	{
		return this.isLateral;
	}
}

/*
 * Component holding a UILabel reference for a category's name.
 */
using UnityEngine;

class CategoryDivider : MonoBehaviour
{
	public UILabel categoryName;
}

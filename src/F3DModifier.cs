/*
 * Holds a modifier type, None by default, and a weightAllVertices flag; its bone and vertex
 * queries report nothing.
 */
using UnityEngine;

public class F3DModifier
{
	public F3DModifierType type = F3DModifierType.None;
	public bool weightAllVertices;
		
	public F3DModifier()
	{}
	
	public int GetNumberBones()
	{
		return 0;
	}
	
	public int GetNumberVertices()
	{
		return 0;
	}
	
	/// <summary>
	/// Any index and nameFlag, even out of range, yield string.Empty.
	/// </summary>
	public string GetBoneName(int index, int nameFlag)
	{
		return string.Empty;
	}		
}

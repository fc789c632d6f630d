/*
 * Inspector data that marks an entry as new or as an upgrade from one level to another.
 */
using UnityEngine;

public class ModificationProperties : MonoBehaviour {
	public ModificationType entryType;
	public int fromLevel;
	public int targetLevel;
	
	public enum ModificationType
	{
		NEW,
		UPGRADE
	}
}

/*
 * Subclasses MessageSystem, overriding texture setup only to call the base version.
 */
using UnityEngine;

public class DiaryPage : MessageSystem
{
	protected override void initTextures(ResHolder rsh)
	{
		base.initTextures(rsh);
	}
}

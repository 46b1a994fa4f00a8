/*
 * Pairs a Camera with its CameraPosition and converts a direction chosen while looking from one
 * sublocation camera into the camera position to move to. Treat the eight directions as compass
 * angles (up 0, right 90, down 180, left 270, diagonals in between). The result is then the
 * target's angle minus the view's angle, measured clockwise, and a zero difference gives main. A
 * main view returns the target unchanged, and a main target returns main.
 */
using UnityEngine;

public class SublocationCamera
{
	public Camera theCamera;
	public CameraPosition cameraPos;
	
	/// <summary>
	/// Only stores the pair; neither argument is checked.
	/// </summary>
	public SublocationCamera (Camera cam, CameraPosition pos)
	{
		this.theCamera = cam;
		this.cameraPos = pos;
	}
	
	/// <summary>
	/// Example: looking from left (270) and moving right (90) gives 90 - 270 = -180, which is down;
	/// looking from leftup (315) and moving rightdown (135) also gives down.
	/// </summary>
	public static CameraPosition getDirectCameraPosition (CameraPosition viewCamera, CameraPosition moveToCamera)
	{
		// Target equal to view means a zero difference, so the result is main; the default
		// branches below give main in the same case for every other view.
		if (viewCamera == CameraPosition.up && moveToCamera == CameraPosition.up)
			return CameraPosition.main;

        // An up view has angle 0, so the target passes through unchanged.
        if (viewCamera == CameraPosition.main 
		    || moveToCamera == CameraPosition.main
		    || viewCamera == CameraPosition.up)
			return moveToCamera;
		
		// Down view: a 180-degree turn, e.g. left becomes right and leftup becomes rightdown.
		if (viewCamera == CameraPosition.down)
		{
			switch (moveToCamera)
			{
			case CameraPosition.up:
				return CameraPosition.down;
			case CameraPosition.left:
				return CameraPosition.right;
			case CameraPosition.right:
				return CameraPosition.left;				
			case CameraPosition.leftup:
				return CameraPosition.rightdown;
			case CameraPosition.rightup:
				return CameraPosition.leftdown;
			case CameraPosition.leftdown:
				return CameraPosition.rightup;
			case CameraPosition.rightdown:
				return CameraPosition.leftup;
			default:
				return CameraPosition.main;
			}
		}
		
		// Left view: a 90-degree clockwise turn, e.g. up becomes right and rightup becomes
		// rightdown.
		if (viewCamera == CameraPosition.left)
		{
			switch (moveToCamera)
			{
			case CameraPosition.up:
				return CameraPosition.right;
			case CameraPosition.down:
				return CameraPosition.left;
			case CameraPosition.right:
				return CameraPosition.down;
			case CameraPosition.leftup:
				return CameraPosition.rightup;
			case CameraPosition.rightup:
				return CameraPosition.rightdown;
			case CameraPosition.leftdown:
				return CameraPosition.leftup;
			case CameraPosition.rightdown:
				return CameraPosition.leftdown;
			default:
				return CameraPosition.main;
			}
		}

        // Right view: a 90-degree counterclockwise turn, e.g. up becomes left.
        if (viewCamera == CameraPosition.right)
        {
            switch (moveToCamera)
            {
                case CameraPosition.up:
                    return CameraPosition.left;
                case CameraPosition.down:
                    return CameraPosition.right;
                case CameraPosition.left:
                    return CameraPosition.down;
                case CameraPosition.leftup:
                    return CameraPosition.leftdown;
                case CameraPosition.rightup:
                    return CameraPosition.leftup;
                case CameraPosition.leftdown:
                    return CameraPosition.rightdown;
                case CameraPosition.rightdown:
                    return CameraPosition.rightup;
                default:
                    return CameraPosition.main;
            }
        }

        // leftup view: a 45-degree clockwise turn, e.g. rightup becomes right.
        if (viewCamera == CameraPosition.leftup)
        {
            switch (moveToCamera)
            {
                case CameraPosition.up:
                    return CameraPosition.rightup;
                case CameraPosition.down:
                    return CameraPosition.leftdown;
                case CameraPosition.right:
                    return CameraPosition.rightdown;
                case CameraPosition.left:
                    return CameraPosition.leftup;
                case CameraPosition.rightup:
                    return CameraPosition.right;
                case CameraPosition.leftdown:
                    return CameraPosition.left;
                case CameraPosition.rightdown:
                    return CameraPosition.down;
                default:
                    return CameraPosition.main;
            }
        }

        // leftdown view: a 135-degree clockwise turn, e.g. up becomes rightdown.
        if (viewCamera == CameraPosition.leftdown)
        {
            switch (moveToCamera)
            {
                case CameraPosition.up:
                    return CameraPosition.rightdown;
                case CameraPosition.down:
                    return CameraPosition.leftup;
                case CameraPosition.right:
                    return CameraPosition.leftdown;
                case CameraPosition.left:
                    return CameraPosition.rightup;
                case CameraPosition.rightup:
                    return CameraPosition.down;
                case CameraPosition.leftup:
                    return CameraPosition.right;
                case CameraPosition.rightdown:
                    return CameraPosition.left;
                default:
                    return CameraPosition.main;
            }
        }

        // rightup view: a 45-degree counterclockwise turn, e.g. up becomes leftup.
        if (viewCamera == CameraPosition.rightup)
        {
            switch (moveToCamera)
            {
                case CameraPosition.up:
                    return CameraPosition.leftup;
                case CameraPosition.down:
                    return CameraPosition.rightdown;
                case CameraPosition.right:
                    return CameraPosition.rightup;
                case CameraPosition.left:
                    return CameraPosition.leftdown;
                case CameraPosition.leftup:
                    return CameraPosition.left;
                case CameraPosition.leftdown:
                    return CameraPosition.down;
                case CameraPosition.rightdown:
                    return CameraPosition.right;
                default:
                    return CameraPosition.main;
            }
        }

        // rightdown view: a 135-degree counterclockwise turn, e.g. down becomes rightup.
        if (viewCamera == CameraPosition.rightdown)
        {
            switch (moveToCamera)
            {
                case CameraPosition.up:
                    return CameraPosition.leftdown;
                case CameraPosition.down:
                    return CameraPosition.rightup;
                case CameraPosition.right:
                    return CameraPosition.leftup;
                case CameraPosition.left:
                    return CameraPosition.rightdown;
                case CameraPosition.rightup:
                    return CameraPosition.left;
                case CameraPosition.leftup:
                    return CameraPosition.down;
                case CameraPosition.leftdown:
                    return CameraPosition.right;
                default:
                    return CameraPosition.main;
            }
        }

        // Any view value not handled above gives main.
        return CameraPosition.main;		
	}
}

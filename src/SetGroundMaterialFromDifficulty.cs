/*
 * Chooses this ground tile's shared material by reading a digit from the difficulty's decoration
 * pattern at the tile's position; setMaterial swaps it only when the difficulty or chosen index
 * changes.
 */
using UnityEngine;

public class SetGroundMaterialFromDifficulty : MonoBehaviour 
{

	public  int 	halfOffset;
	
	public 	bool 	_halfOffsetToRestore;
	private int 	currentIndex;
	private Renderer 					myRenderer;
	private Transform 					myTransform;
	private Material[] 					mats;
	private string[] 					decoPattern;
	private int 						x;
	private int 						z;
	private bool						_firstRun;
	private int							_originalHalfOffset;
	private int							_index;
	private DifficultyManager.DifficultyLevel		_current = DifficultyManager.DifficultyLevel.medium;
	
	void Awake () 
	{
		myRenderer = renderer;
		myTransform = transform;
		_originalHalfOffset = halfOffset;
		_firstRun = true;
	}	

	int myIndex
	{
		get
		{
			mats = DifficultyManager.TheInstance.currentDifficultySettings.groundMaterials;
			decoPattern = DifficultyManager.TheInstance.currentDifficultySettings.groundDecorationPattern;

			if (decoPattern.Length > 0)
			{

				// Example: position (2, 0, 7), halfOffset 1, five pattern rows, two materials: x =
				// 2+4+9 = 15, z = 7 % 5 = 2, and '3' at row 2 column 15 gives 3 % 2 = 1.
				x = (int)myTransform.position.x + 4 + halfOffset * 9;
				z = (int)myTransform.position.z % decoPattern.Length;
				return (decoPattern[z][x]- '0') % mats.Length;
			}
			return 0;
		}
	}
	
	public void invertHalfOffset()
	{
		// Flips relative to the original value, so 0 becomes 1 and 1 becomes 0.
		halfOffset = 1 - _originalHalfOffset;
		_halfOffsetToRestore = true;
	}
	
	public void restoreHalfOffset()
	{
		if (_halfOffsetToRestore)
		{
			halfOffset = _originalHalfOffset;
			_halfOffsetToRestore = false;
		}
	}

	public  void setMaterial()
	{
		if (DifficultyManager.TheInstance != null)
		{
			if (DifficultyManager.TheInstance.currentDifficulty != _current || myIndex != currentIndex || _firstRun)
			{
				_current = DifficultyManager.TheInstance.currentDifficulty;
				
				// The getter also refreshes mats, so it must run before mats is indexed.
				currentIndex = myIndex;
				myRenderer.sharedMaterial = mats[currentIndex];
				_firstRun = false;
			}
		}
	}
}

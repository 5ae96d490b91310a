/*
 * Polls the difficulty manager every checkInterval seconds and, when the level changes, puts that
 * level's cylinder texture on each of its cylinder materials and its toroide color on
 * toroideMaterial.
 */
using UnityEngine;

public class SetCylinderColorFromDifficulty : MonoBehaviour {
	public  Material	toroideMaterial;
	public  float		checkInterval = 1f;

	private DifficultyManager.DifficultyLevel 		_current = DifficultyManager.DifficultyLevel.medium;
	private bool									_firstRun;
	private Texture2D								_texture;

	void Awake()
	{
		_firstRun = true;
	}

	void OnEnable()
	{
		SetMeshFromDifficulty();
		InvokeRepeating("SetMeshFromDifficulty", checkInterval, checkInterval);
	}

	void SetMeshFromDifficulty()
	{
		if (DifficultyManager.TheInstance != null)
		{
			// _firstRun forces the first pass to apply even when the current level equals the
			// medium default held in _current.
			if (DifficultyManager.TheInstance.currentDifficulty != _current || _firstRun)
			{
				_current = DifficultyManager.TheInstance.currentDifficulty;
				
				_texture = DifficultyManager.TheInstance.currentDifficultySettings.cylinderTexture;
				foreach(Material iMat in DifficultyManager.TheInstance.currentDifficultySettings.cylinderMaterials)
				{
					
					iMat.SetTexture("_MainTex", _texture);
					
				}
				toroideMaterial.SetColor("_Color", DifficultyManager.TheInstance.currentDifficultySettings.toroideColor);

				_firstRun = false;
			}
		}
	}

	void OnDisable()
	{
		// Stops the polling, so a later OnEnable does not add a second repeating schedule on top
		// of the first.
		CancelInvoke();
	}
}

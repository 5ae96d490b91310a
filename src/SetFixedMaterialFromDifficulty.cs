/*
 * Gives this obstacle's MeshRenderer the shared material at materialIndex in the current
 * difficulty's static obstacle list, and passes the matching disintegrate material to a
 * DisintegrateMaterial on the same object.
 */
using UnityEngine;

public class SetFixedMaterialFromDifficulty : MonoBehaviour {
	private DisintegrateMaterial	disintegrateScript;
	private MeshRenderer 			myRenderer;
	private DifficultySettings 		_currDiff;

	public int 		materialIndex;

	void Awake()
	{
		myRenderer = gameObject.GetComponent<MeshRenderer>();
		disintegrateScript = gameObject.GetComponent<DisintegrateMaterial>();
	}
	
	void Start()
	{
		setFixedMaterial();
	}

	public void setFixedMaterial()
	{
		if (DifficultyManager.TheInstance != null)
		{
			_currDiff = DifficultyManager.TheInstance.currentDifficultySettings;
			myRenderer.sharedMaterial = _currDiff.staticObstacleMaterials[materialIndex];
			// The disintegrate pair is set only when that component exists and materialIndex is
			// within the disintegrate array; SetOriginalMaterial receives the material just
			// assigned.
			if (disintegrateScript != null && materialIndex < _currDiff.staticObstacleDisintegrateMaterials.Length)
			{
				disintegrateScript.SetOriginalMaterial(myRenderer.sharedMaterial);
				disintegrateScript.disintegrateMaterial = _currDiff.staticObstacleDisintegrateMaterials[materialIndex];
			}
		}
	}
}

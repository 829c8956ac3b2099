/*
 * Loads scenes by casting a SceneTypes value to a build index, and remembers the last one
 * requested, starting at the intro scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
	public enum SceneTypes
	{
		kIntroScene,
		kMainMenuScene,
		kGameScene,
		kGiboScene,
	}

	SceneTypes currentType;

	public override void Init() 
	{
		currentType = SceneTypes.kIntroScene;
	}
	
	public void RunSceneWithID( SceneTypes sceneID )
	{
		currentType = sceneID;
		SceneManager.LoadScene( (int)sceneID );
	}

	public SceneTypes GetCurrentScene()
	{
		return currentType;
	}
}

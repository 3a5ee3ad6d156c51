/*
 * Provides two test buttons. One saves the game through the EDGameSave component found on the
 * game, and the other reloads the Game scene with a loader object that survives the scene change.
 */
using UnityEngine;
using Vexe;

public class EDUITesting : WombatElement
{
	private EDGame    Game;
	private EDGameSave gameSave;
    private EDGameLoad gameLoad;

    private WombatButton buttonTestLoad;
	private WombatButton buttonTestSave;
	
	void Start()
	{
		Init();
	}

	void Awake()
	{
		Setup();
	}
	
	public void Setup()
	{
		base.Setup();
		
		this.buttonTestLoad = this.FindChild<WombatButton>("button-test-load");
		this.buttonTestSave = this.FindChild<WombatButton>("button-test-save"); 
	}
	
	public void Init()
	{
		base.Init();
		

		Game     = (EDGame) manager.Game;
		gameSave = Game.GetComponent<EDGameSave>();
        gameLoad = Game.GetComponent<EDGameLoad>();
		buttonTestLoad.onClick += Hook_TestLoadClick;
		buttonTestSave.onClick += Hook_TestSaveClick;
	}
	
	public void Hook_TestLoadClick(object sender, WombatInputEvent e)
	{
		Game.Notify("Testing load function ...", string.Empty, false, null);

        GameObject loader = new GameObject("Loader");
        loader.AddComponent<EDGameLoading>();
        // Without DontDestroyOnLoad, the loader would be destroyed by the very scene load it has
        // to outlive.
        DontDestroyOnLoad(loader);
        Application.LoadLevel("Game");
	}
	
	public void Hook_TestSaveClick(object sender, WombatInputEvent e)
	{
		Game.Notify("Testing save function ...", string.Empty, false, null);

		gameSave.Save(0);
	}
}

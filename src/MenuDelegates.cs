/// <summary>
/// Declares the callback signatures used for collision, input, stat, level, panel, fade, hat and
/// objective events, most taking no arguments and a few taking a name or data string, plus two
/// enums: when an objective is watched and a difficulty scale.
/// </summary>
public delegate void CollisionEventHandler();
public delegate void GameInputEventHandler();
public delegate void GameStatEventHandler();
public delegate void GameStatEventHandlerWithData(string data);
public delegate void LevelChangedHandler();
public delegate void LootCollisionEventHandler(string lootName);
public delegate void ObstacleCollisionEventHandler(string obstacleName);
public delegate void PanelManagerEventHandler();
public delegate void ScreenFadeEventHandler();
public delegate void VerticalBeginEventHandler();
public delegate void VerticalEndEventHandler();
public delegate void HatDelegate();
public delegate void HatSelectedEvent();


public delegate void ObjectiveEvent();
public delegate bool ObjectiveEvaluationDelegate();
public delegate string ObjectiveStatusDelegate();



public enum ObjectiveWatchCategory{
	DURING_SNGLE_GAME,
	END_SINGLE_GAME,
	DURING_MULTIPLE_GAME
}




public enum Difficulty
{
	/// <summary>
	/// Explicit values fix each difficulty's integer, so casts between int and Difficulty keep
	/// working if members are reordered.
	/// </summary>
	TRAINING = 0,
	EASY = 1,
	MEDUIM = 2,
	HARD = 3
}

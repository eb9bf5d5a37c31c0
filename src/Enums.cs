/*
 * The game's shared enums. Several orders are fixed by the code that casts them to and from int:
 * WorldType indexes the transition tables and wraps at 5, TutorialStep is walked with ++ and stored
 * as an int, TypePhoto's first two values index the world sprites.
 */

public enum WorldType { WT_POCOYOWORLD, WT_ISLANDS, WT_FOREST, WT_DESERT, WT_SNOW }

/// <summary>
/// Each member's name is the name of the scene it loads.
/// </summary>
public enum SceneNames { SN_MAINSCREEN, SN_WORKSHOP, SN_TRANSITION, SN_TUTORIAL, SN_RECOUNT }

public enum TutorialStep
{
    TS_NONE,
    TS_PLAYGAME,
    TS_START1, TS_START2,
    TS_SUBSTRACT1, TS_SUBSTRACT2, TS_SUBSTRACT3, TS_SUBSTRACT4, TS_SUBSTRACT5, TS_SUBSTRACT6, TS_SUBSTRACT7,
    TS_PHOTO1, TS_PHOTO2, TS_PHOTO3, TS_PHOTO4,
    TS_MENURECOUNT1, TS_MENURECOUNT2, TS_MENURECOUNT3,
    TS_WORKSHOP1, TS_WORKSHOP2, TS_WORKSHOP3,
    TS_MAP1, TS_MAP2, TS_MAP3, TS_MAP4, TS_MAP5, TS_MAP6
}

public enum TypePhoto { TP_NEAR, TP_FAR, TP_NONE_BIRD, TP_TWO_BIRD, TP_THREE_BIRD }

public enum TypeBird { TB_NONE, TB_GAVIOTA, TB_PAJAROTO, TB_PAJARITO, TB_TUCAN }

/// <summary>
/// Each member's name is the name of the animation clip it plays.
/// </summary>
public enum AnimationState
{
    AS_NONE,
    AS_POCOYO_IDLE, AS_POCOYO_IDLE_BALLOON, AS_WALK_TO_BALLOON, AS_POCOYO_TAKE_SACK, AS_POCOYO_LEAVE_SACK,
    AS_POCOYO_THINK_SUBSTRACT, AS_POCOYO_GAME_OVER, AS_POCOYO_GAME_OVER_RECORD,
    AS_CAMERA_TAKE, AS_CAMERA_TAKE_PHOTO, AS_CAMERA_LEAVE,
    AS_BALLOON_BALANCE, AS_BALLOON_UP, AS_WHALE_SHOW
}

/// <summary>
/// Each member's name is the name of its sound file under Resources/Sounds.
/// </summary>
public enum TypeSound
{
    TS_WORLD, TS_ISLANDS, TS_FOREST, TS_DESERT, TS_SNOW, TS_RECOUNT1,
    TS_CLICK, TS_UPGRADE, TS_SACK, TS_BASKET_APPEAR, TS_BASKET_DISAPPEAR, TS_SUB_OK, TS_SUB_FAIL,
    TS_ENTER_BALLOON, TS_BURNER, TS_LANDING_BALLOON, TS_LANDING_BALLOON_SEA, TS_FLAG_SEA, TS_FLAG_SEA3, TS_WHALE,
    TS_PHOTO_OK, TS_PHOTO_FAIL, TS_PHOTO_RARE1, TS_APPLAUSE,
    TS_SEAGULL, TS_PAJAROTO, TS_PAJARITO, TS_TUCAN
}

public enum AnswerPopup { AP_NO, AP_YES }

public enum TypePrefabCreate { TPC_TERRAIN, TPC_PARALLAX, TPC_PARALLAX2 }

public enum CollisionType { Appear, Dissapear }

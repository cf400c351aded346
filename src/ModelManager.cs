/*
 * Spawns the selected level's player character and enemy, and serves as a static event hub through
 * which game code announces checkpoints, tricks, wins, losses and camera or control changes. Each
 * static Call* method raises its matching event only when that event has subscribers. When the
 * component is enabled it registers itself as the shared instance and runs ActivateGame.
 * ActivateGame chooses the current level's checkpoint set from GameStats, shows only that level's
 * markers, loads its mode settings, then places the character and enemy at their start points. The
 * checkpoint queries pick enemy targets from the enabled checkpoint colliders, using nearest,
 * farthest or random selection depending on difficulty.
 */
using System;
using System . Collections;
using System . Collections . Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static Variables;

public class ModelManager : MonoBehaviour {

    //Degate & Event
    public delegate void AddBonusDelegate ( );
    /// <summary>
    /// Static events belong to the type, not to an instance, so a subscriber stays referenced until
    /// it removes its handler, even across scene reloads.
    /// </summary>
    public static event AddBonusDelegate AddCheckPointTimeEvent;
    public static event AddBonusDelegate AddAddTimePanelEvent;
    public static event AddBonusDelegate AddCheckPointEvent;
    public static event AddBonusDelegate AddEnemyCheckPointEvent;
    /// <summary>
    /// The bool passed to AddScoreEvent and AddTricksTimeEvent tells handlers whether the trick
    /// succeeded.
    /// </summary>
    public delegate void AddBonusTricksDelegate ( bool successTricks );
    public static event AddBonusTricksDelegate AddScoreEvent;
    public static event AddBonusTricksDelegate AddTricksTimeEvent;

    /// <summary>
    /// The int is the star rating handed to every WinEvent handler.
    /// </summary>
    public delegate void GameWinDelegate ( int star );
    public static event GameWinDelegate WinEvent;
    public delegate void GameLoseDelegate ( );
    public static event GameLoseDelegate LoseEvent;
    /// <summary>
    /// Every Call* wrapper invokes its event only after a null check, because raising an event with
    /// no subscribers would throw a NullReferenceException.
    /// </summary>
    public static void CallLookAtPointEvent ( Vector3 value ) {

        if ( LootAtPointEvent != null ) {

            LootAtPointEvent ( value );

        }

    }
    public static void CallControlEvent ( bool value ) {

        if ( ControlEvent != null ) {

            ControlEvent ( value );

        }

    }
    public static void CallGenerateEvent ( ) {

        if ( GenerateEvent != null ) {

            GenerateEvent ( );

        }

    }

    public static void CallScoreEvent ( bool successTrick ) {

        if ( AddScoreEvent != null ) {

            AddScoreEvent ( successTrick );

        }

    }
    public static void CallCheckPointTimeEvent ( ) {

        if ( AddCheckPointTimeEvent != null ) {

            AddCheckPointTimeEvent ( );

        }

    }
    public static void CallAddTimePanelEvent ( ) {

        if ( AddAddTimePanelEvent != null ) {

            AddAddTimePanelEvent ( );

        }

    }

    public static void CallTricksTimeEvent ( bool successTrick ) {

        if ( AddTricksTimeEvent != null ) {

            AddTricksTimeEvent ( successTrick );

        }

    }
    public static void CallCheckPointEvent ( ) {

        if ( AddCheckPointEvent != null ) {

            AddCheckPointEvent ( );

        }

    }
    /// <summary>
    /// These two events pass the checkpoint Transform being added or removed.
    /// </summary>
    public delegate void CheckPointTransformDelegate ( Transform trans );
    public static event CheckPointTransformDelegate AddCheckPointTranformEvent;
    public static event CheckPointTransformDelegate RemoveCheckPointTranformEvent;
    public static void CallAddCheckPointTranformEvent ( Transform trans ) {

        if ( AddCheckPointTranformEvent != null ) {

            AddCheckPointTranformEvent ( trans );

        }

    }

    public static void CallRemoveCheckPointTranformEvent ( Transform trans ) {

        if ( RemoveCheckPointTranformEvent != null ) {

            RemoveCheckPointTranformEvent ( trans );

        }

    }

    public static void CallEnemyCheckPointEvent ( ) {

        if ( AddEnemyCheckPointEvent != null ) {

            AddEnemyCheckPointEvent ( );

        }

    }

    /// <summary>
    /// Two separate start events let listeners react both when the game starts and when that start
    /// sequence ends.
    /// </summary>
    public delegate void StartGameDelegate ( );
    public static event StartGameDelegate StartGameEvent;
    public static event StartGameDelegate EndStartGameEvent;
    public static void CallStartGameEvent ( ) {

        if ( StartGameEvent != null ) {

            StartGameEvent ( );

        }

    }
    public static void CallEndStartGameEvent ( ) {

        if ( EndStartGameEvent != null ) {

            EndStartGameEvent ( );

        }

    }
    public static void CallWinEvent ( int star ) {

        if ( WinEvent != null ) {

            WinEvent ( star );

        }

    }

    public static void CallLoseEvent ( ) {

        if ( LoseEvent != null ) {

            LoseEvent ( );

        }


    }

    public delegate void GenerateGameDelegate ( );
    public static event GenerateGameDelegate GenerateEvent;

    public delegate void ControlDelegate ( bool controllable );
    public static event ControlDelegate ControlEvent;
    public delegate void LootAtPointDelegate ( Vector3 place );
    public static event LootAtPointDelegate LootAtPointEvent;

    public GameObject effect;
    public GameObject destroyEffect;
    public EffectPool effectPool;
    public VirtualCameraManager virtualCameraManager;

    /// <summary>
    /// Both objects are created by Instantiate here and destroyed here before a replacement is
    /// spawned.
    /// </summary>
    private GameObject currentCharacter;
    private GameObject currentEnemy;
    /// <summary>
    /// Taken from the spawned character's CameraLink, so it changes whenever ActivateCharacter
    /// spawns a new character.
    /// </summary>
    private Camera miniMapCam;
    public Camera GetMiniMapCam () {

        return miniMapCam;

    }

    /// <summary>
    /// Indexed as location, then stage, then level, and each location also has one freeRunMode
    /// entry; GameStats values are used directly as indices into these lists.
    /// </summary>
    public List<LocationCheckPointManager> locationCheckPointManager = new List<LocationCheckPointManager> ( );
    /// <summary>
    /// Points at the one level entry or free-run entry chosen by ActivateLevel, and every
    /// checkpoint query reads it.
    /// </summary>
    private LevelCheckPointManager currentCheckPointManager = new LevelCheckPointManager ();
    /// <summary>
    /// False while ActivateGame runs and set true only after all three steps finish, so it stays
    /// false if any step throws.
    /// </summary>
    public static bool isInit;
    /// <summary>
    /// Kept from the previous activation when GameInfoParser.instance is missing at activation
    /// time.
    /// </summary>
    private ModeSettings currentModeSettings = new ModeSettings ();
    public ModeSettings GetCurrentModeSetting () {

        return currentModeSettings;

    }

    //Singleton
    public static ModelManager instance;
    /// <summary>
    /// The instance is set before ActivateGame so that objects spawned during activation can
    /// already reach ModelManager.instance.
    /// </summary>
    private void OnEnable ( ) {

        instance = this;
        ActivateGame ();

    }

    /// <summary>
    /// Clearing the reference means instance is null whenever no ModelManager is enabled.
    /// </summary>
    private void OnDisable ( ) {

        instance = null;

    }

    // Start is called before the first frame update
    void Start ( ) {

    }

    /// <summary>
    /// Order matters: ActivateLevel sets currentCheckPointManager and currentModeSettings, which
    /// both spawn steps read.
    /// </summary>
    public void ActivateGame ( ) {

        isInit = false;
        ActivateLevel ();
        ActivateCharacter ();
        ActivateEnemy ();
        isInit = true;

    }
    /// <summary>
    /// For example, location 1, stage 0, level 2 selects
    /// locationCheckPointManager[1].stageCheckPointManager[0].levelCheckPointManager[2]; in
    /// free-run mode only the location index is used.
    /// </summary>
    private void ActivateLevel ( ) {

        //Getting current level
        if ( GameStats.GetFreeRunMode ( ) == false ) {

            //不自由奔跑模式
            currentCheckPointManager = locationCheckPointManager [ GameStats.GetLocation ( ) ].stageCheckPointManager [ GameStats.GetStage ( GameStats.GetLocation ( ) ) ].levelCheckPointManager [ GameStats.GetLevel ( GameStats.GetLocation ( ) ) ];


        } else {

            //自由奔跑模式
            currentCheckPointManager = locationCheckPointManager [ GameStats.GetLocation ( ) ].freeRunMode;

        }

        //Initiate check point
        for ( int i = 0; i < locationCheckPointManager.Count; i++ ) {

            // This first pass switches off the start points and checkpoints of every level. The
            // activation pass later touches only one mode's entries, so without this pass the
            // other mode's markers would stay in whatever state they were in before.
            for ( int j = 0; j < locationCheckPointManager [ i ].stageCheckPointManager.Count; j++ ) {

                for ( int k = 0; k < locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager.Count; k++ ) {

                    if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].startPoint != null ) {

                        locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].startPoint.SetActive ( false );

                    }
                    if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].enemyStartPoint != null ) {

                        locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].enemyStartPoint.SetActive ( false );

                    }
                    if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].checkPoints != null ) {

                        locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].checkPoints.SetActive ( false );

                    }
                }
            }
        }
        // The free-run entries are switched off as well, so in story mode only the chosen level's
        // objects end up active.
        for ( int i = 0; i < locationCheckPointManager.Count; i++ ) {

            if ( locationCheckPointManager [ i ].freeRunMode.startPoint != null ) {

                locationCheckPointManager [ i ].freeRunMode.startPoint.SetActive ( false );

            }
            if ( locationCheckPointManager [ i ].freeRunMode.enemyStartPoint != null ) {

                locationCheckPointManager [ i ].freeRunMode.enemyStartPoint.SetActive ( false );


            }
            if ( locationCheckPointManager [ i ].freeRunMode.checkPoints != null ) {

                locationCheckPointManager [ i ].freeRunMode.checkPoints.SetActive ( false );

            }
        }
        //激活启动点
        if ( GameStats.GetFreeRunMode ( ) == false ) {

            for ( int i = 0; i < locationCheckPointManager.Count; i++ ) {

                for ( int j = 0; j < locationCheckPointManager [ i ].stageCheckPointManager.Count; j++ ) {

                    for ( int k = 0; k < locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager.Count; k++ ) {

                        // True for exactly one level triple, so that level's markers are switched
                        // on and every other level's markers are switched off.
                        bool isActivate = ( i == GameStats.GetLocation ( ) && j == GameStats.GetStage ( GameStats.GetLocation ( ) ) && k == GameStats.GetLevel ( GameStats.GetLocation ( ) ) );

                        if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].startPoint != null ) {

                            locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].startPoint.SetActive ( isActivate );

                        }
                        if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].enemyStartPoint != null ) {

                            locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].enemyStartPoint.SetActive ( isActivate );

                        }
                        if ( locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].checkPoints != null ) {

                            locationCheckPointManager [ i ].stageCheckPointManager [ j ].levelCheckPointManager [ k ].checkPoints.SetActive ( isActivate );

                        }
                    }
                }
            }

        } else {

            for ( int i = 0; i < locationCheckPointManager.Count; i++ ) {

                // In free-run mode, only the current location's free-run markers are enabled.
                bool isActivate = ( i == GameStats.GetLocation ( ) );

                if ( locationCheckPointManager [ i ].freeRunMode.startPoint != null ) {

                    locationCheckPointManager [ i ].freeRunMode.startPoint.SetActive ( isActivate );

                }
                if ( locationCheckPointManager [ i ].freeRunMode.enemyStartPoint != null ) {

                    locationCheckPointManager [ i ].freeRunMode.enemyStartPoint.SetActive ( isActivate );


                }
                if ( locationCheckPointManager [ i ].freeRunMode.checkPoints != null ) {

                    locationCheckPointManager [ i ].freeRunMode.checkPoints.SetActive ( isActivate );

                }
            }

        }
        // The mode settings come from the same location, stage and level indices, plus the
        // free-run flag.
        if ( GameInfoParser.instance != null ) {

            currentModeSettings = GameInfoParser.instance.modeSettings ( GameStats.GetFreeRunMode ( ), GameStats.GetLocation ( ), GameStats.GetStage ( GameStats.GetLocation ( ) ), GameStats.GetLevel ( GameStats.GetLocation ( ) ) );

        }

    }
    /// <summary>
    /// Public, so it can respawn the character at the current start point without reloading the
    /// level.
    /// </summary>
    public void ActivateCharacter ( ) {

        //Destroy current character
        if ( currentCharacter != null ) {

            // Unity's Destroy removes the object at the end of the frame, so the old character
            // still exists for the rest of this frame.
            Destroy ( currentCharacter );

        }

        //Activate character
        if ( currentCheckPointManager != null && currentCheckPointManager.startPoint != null && GameInfoParser.instance.GetCharacter ( ) [ GameStats.GetCharacter ( ) ].prefab != null ) {

            // The prefab comes from the character list at GameStats' character index and is placed
            // with the start point's position and rotation.
            currentCharacter = Instantiate ( GameInfoParser.instance.GetCharacter ( ) [ GameStats.GetCharacter ( ) ].prefab, currentCheckPointManager.startPoint.transform.position, currentCheckPointManager.startPoint.transform.rotation );
            // The spawned prefab must carry a CameraLink component, which supplies the minimap
            // camera and the follow and look-at targets.
            miniMapCam = currentCharacter.GetComponent<CameraLink> ( ).miniMapCam;
            if ( virtualCameraManager ) {

                virtualCameraManager.ChangeFollow ( currentCharacter.GetComponent<CameraLink> ( ).follow );
                virtualCameraManager.ChangeLookAt ( currentCharacter.GetComponent<CameraLink> ( ).lookAt );

            }
        }

    }
    /// <summary>
    /// The enemy prefab is selected by the character set in the enemy settings, not by GameStats.
    /// </summary>
    private void ActivateEnemy ( ) {

        //Destroy current enemy
        if ( currentEnemy != null ) {

            Destroy ( currentEnemy );

        }

        //Activate enemy
        if ( currentCheckPointManager != null && currentCheckPointManager.enemyStartPoint != null && currentModeSettings != null && GameInfoParser.instance.GetEnemyPrefab ( currentModeSettings.enemySettings.character ) != null ) {

            currentEnemy = Instantiate ( GameInfoParser.instance.GetEnemyPrefab ( currentModeSettings.enemySettings.character ), currentCheckPointManager.enemyStartPoint.transform.position, currentCheckPointManager.enemyStartPoint.transform.rotation );
            // The AI's first target is picked from the enemy's spawn position using the difficulty
            // rule in DifficultiesPoint.
            currentEnemy.GetComponent<AIController> ( ).SetTarget ( DifficultiesPoint ( currentEnemy.transform.position ) );

        }

    }

    /// <summary>
    /// Returns the current checkpoint group's children, in child order, whose Collider exists and
    /// is enabled; it is empty when there is no group.
    /// </summary>
    public List<Transform> activeCheckPoints () {

        List<Transform> result = new List<Transform> ( );

        if ( currentCheckPointManager != null && currentCheckPointManager.checkPoints != null ) {

            for ( int i = 0; i < currentCheckPointManager.checkPoints.transform.childCount; i++ ) {

                if ( currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ) && currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ).enabled ) {

                    result.Add ( currentCheckPointManager.checkPoints.transform.GetChild ( i ) );

                }
            }

        }
        return result;

    }
    /// <summary>
    /// Like the parameterless overload, but it also drops any child within 0.1 units of the
    /// excluded transform's position.
    /// </summary>
    public List<Transform> activeCheckPoints ( Transform exception ) {

        List<Transform> result = new List<Transform> ( );

        if ( currentCheckPointManager != null && currentCheckPointManager.checkPoints != null ) {

            for ( int i = 0; i < currentCheckPointManager.checkPoints.transform.childCount; i++ ) {

                if ( currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ) && currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ).enabled && Vector3.Distance ( exception.position, currentCheckPointManager.checkPoints.transform.GetChild ( i ).position ) > 0.1f ) {

                    result.Add ( currentCheckPointManager.checkPoints.transform.GetChild ( i ) );

                }
            }

        }
        return result;

    }
    /// <summary>
    /// Excludes children within 0.1 units of a position instead of a transform.
    /// </summary>
    public List<Transform> activeCheckPoints ( Vector3 exception ) {

        List<Transform> result = new List<Transform> ( );

        if ( currentCheckPointManager != null && currentCheckPointManager.checkPoints != null ) {

            for ( int i = 0; i < currentCheckPointManager.checkPoints.transform.childCount; i++ ) {

                if ( currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ) && currentCheckPointManager.checkPoints.transform.GetChild ( i ).GetComponent<Collider> ( ).enabled && Vector3.Distance ( exception, currentCheckPointManager.checkPoints.transform.GetChild ( i ).position ) > 0.1f ) {

                    result.Add ( currentCheckPointManager.checkPoints.transform.GetChild ( i ) );

                }
            }

        }
        return result;

    }

    /// <summary>
    /// 最近/最远，随机的目标点方法
    /// </summary>
    public Vector3 DifficultiesPoint ( Vector3 vector ) {

        if ( currentModeSettings.enemySettings.active ) {

            // Easy sends the enemy to the farthest checkpoint, Normal to a random one, and every
            // other difficulty to the nearest.
            switch ( currentModeSettings.enemySettings.enemyBehaviour.difficulty ) {
                case ( Difficulties.Easy ): {

                    return FarthestActiveCheckPoints ( vector );

                }
                case ( Difficulties.Normal ): {

                    return RandomActiveCheckPoints ( vector );

                }
                default: {

                    return NearestActiveCheckPoints ( vector );

                }

            }

        } else {

            // With enemy settings inactive, the target is always random.
            return RandomActiveCheckPoints ( vector );

        }


    }

    /// <summary>
    /// Returns the configured speed vector, or (0, 1) when enemy settings are inactive.
    /// </summary>
    public Vector2 DifficultiesSpeed ( ) {

        if ( currentModeSettings.enemySettings.active ) {

            return currentModeSettings.enemySettings.enemyBehaviour.speed;

        } else {

            return new Vector2 ( 0, 1 );

        }


    }

    /// <summary>
    /// 离敌人/玩家最近的checkpoint的位置
    /// </summary>
    public Vector3 NearestActiveCheckPoints ( Vector3 vector ) {

        // Distances are measured from the input position with its y scaled by 1.5, so for (0, 2,
        // 0) the reference is (0, 3, 0). The far sentinel is the starting best, so a checkpoint is
        // chosen only if it is closer to the reference than the sentinel.
        Vector3 position = new Vector3 ( 10000, 10000, 10000 );
        // With no enabled checkpoints, the reference point itself is returned.
        if ( activeCheckPoints ().Count > 0 ) {

            for ( int i = 0; i < activeCheckPoints ().Count; i++ ) {

                // The comparison is strict, so when two checkpoints are equally near, the earlier
                // child wins. Each activeCheckPoints() call builds a new list.
                if ( Vector3.Distance ( position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) > Vector3.Distance ( activeCheckPoints () [ i ].transform.position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) ) {

                    position = activeCheckPoints () [ i ].transform.position;

                }
            }

        } else {

            position = new Vector3 ( vector.x, vector.y * 1.5f, vector.z );

        }
        return position;
    }
    /// <summary>
    /// Same search, but it skips checkpoints within 0.1 units of the excluded transform.
    /// </summary>
    public Vector3 NearestActiveCheckPoints ( Vector3 vector, Transform exception ) {

        Vector3 position = new Vector3 ( 10000, 10000, 10000 );
        if ( activeCheckPoints ( exception ).Count > 0 ) {

            for ( int i = 0; i < activeCheckPoints ( exception ).Count; i++ ) {

                if ( Vector3.Distance ( position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) > Vector3.Distance ( activeCheckPoints ( exception ) [ i ].transform.position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) ) {

                    position = activeCheckPoints ( exception ) [ i ].transform.position;

                }
            }

        } else {

            position = new Vector3 ( vector.x, vector.y * 1.5f, vector.z );

        }
        return position;
    }

    /// <summary>
    /// Same search, but it skips checkpoints within 0.1 units of the excluded position.
    /// </summary>
    public Vector3 NearestActiveCheckPoints ( Vector3 vector, Vector3 exception ) {

        Vector3 position = new Vector3 ( 10000, 10000, 10000 );
        if ( activeCheckPoints ( exception ).Count > 0 ) {

            for ( int i = 0; i < activeCheckPoints ( exception ).Count; i++ ) {

                if ( Vector3.Distance ( position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) > Vector3.Distance ( activeCheckPoints ( exception ) [ i ].transform.position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) ) {

                    position = activeCheckPoints ( exception ) [ i ].transform.position;

                }
            }

        } else {

            position = new Vector3 ( vector.x, vector.y * 1.5f, vector.z );

        }
        return position;
    }

    /// <summary>
    /// Finds the nearest checkpoint, then searches again with that position excluded. With only one
    /// enabled checkpoint, the second search finds none and returns the scaled reference point.
    /// </summary>
    public Vector3 SecondNearestActiveCheckPoints ( Vector3 vector ) {

        return NearestActiveCheckPoints ( vector, NearestActiveCheckPoints ( vector ) );

    }
    /// <summary>
    /// 离敌人/玩家最远的checkpoint的位置
    /// </summary>
    public Vector3 FarthestActiveCheckPoints ( Vector3 vector ) {

        // The search starts from the unscaled input, not from a sentinel. For an input of (0, 4,
        // 0), the reference is (0, 6, 0) and the starting distance is 2, so a checkpoint is chosen
        // only if it is more than 2 units from the reference. If none is, the input itself is
        // returned.
        Vector3 position = vector;
        if ( activeCheckPoints ().Count > 0 ) {

            for ( int i = 0; i < activeCheckPoints ().Count; i++ ) {

                if ( Vector3.Distance ( position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) < Vector3.Distance ( activeCheckPoints () [ i ].transform.position, new Vector3 ( vector.x, vector.y * 1.5f, vector.z ) ) ) {

                    position = activeCheckPoints () [ i ].transform.position;

                }
            }

        } else {

            position = new Vector3 ( vector.x, vector.y * 1.5f, vector.z );

        }

        return position;
    }
    /// <summary>
    /// 离敌人/玩家随机checkpoint的位置
    /// </summary>
    public Vector3 RandomActiveCheckPoints ( Vector3 vector ) {

        // Like the other searches, this falls back to the input with y scaled by 1.5 when no
        // checkpoint is enabled.
        if ( activeCheckPoints ().Count > 0 ) {

            // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
            // Count - 1.
            return activeCheckPoints () [ UnityEngine.Random.Range ( 0, activeCheckPoints ().Count ) ].transform.position;

        }

        return new Vector3 ( vector.x, vector.y * 1.5f, vector.z );

    }
    /// <summary>
    /// Unity's overloaded null check also treats a destroyed object as null, so this returns null
    /// once the character has been destroyed.
    /// </summary>
    public Transform CharacterTransform ( ) {

        if ( currentCharacter != null ) {

            return currentCharacter.transform;

        }

        return null;
    }
    public Transform EnemyTransform ( ) {

        if ( currentEnemy != null ) {

            return currentEnemy.transform;

        }

        return null;
    }
}

/// <summary>
/// [Serializable] lets Unity serialize these fields in the inspector and inside containing assets.
/// </summary>
[Serializable]
public class EnemySettings: GameModuleSettings {

    public Characters character;
    public Skins skin;
    public float pointForLose;
    public EnemyBehaviour enemyBehaviour;

}
/// <summary>
/// Holds a difficulty and a two-component speed for an enemy, both serialized with the containing
/// settings.
/// </summary>
[Serializable]
public class EnemyBehaviour {

    public Difficulties difficulty;
    public Vector2 speed;

}

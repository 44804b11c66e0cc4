/*
 * Builds an endless track from one prefab loaded from Resources by GameManager.mapResourceIndex.
 * Each GenerateMap places a new copy at the current piece's end point, turned by that piece's
 * myRotValue, and keeps current, before and before-before pieces, retiring the oldest and
 * despawning its pooled coins. Coins appear one second later at the new piece's coinPositions and
 * are listed in its myCoinLists for later despawning. The checkpoint sits where the newest piece
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

public class NewMapGenerator : MonoBehaviour
{
    public _UIObjects gamepanel;
    int _currentSpdLevel;

    int _currentMapIndex;
    public GameObject currentMapObj;
    public CheckPoint checkPointObj;
    public int RapTime;
    public float Pof;
    public int valu;
    public static float _pof=0;
    public Transform[] coinPos;
    public Transform coin;
    public _Track currentTrack;
    public _Track beforeTrack;
    public _Track beforebeforeTrack;
    bool firstSpawn;
    public Transform trackParent;

    private Vector3 idleSpawnPos = new Vector3(0, 0, -7);
    private static NewMapGenerator Instance;

    public static NewMapGenerator mapInstance { get { return Instance; } }
    public Material[] skyboxArray;




    private int spawnAngle;
    Quaternion spawnRot;
    private void Start()
    {
        Instance = GetComponent<NewMapGenerator>();
        currentMapObj = Resources.Load("Track/TrackNum" + GameManager.mapResourceIndex) as GameObject;
        // The layer is set on the loaded prefab, so every copy Instantiate makes carries it.
        currentMapObj.layer = Enums.LAYER_GROUND;

        if (GameManager.mapResourceIndex == 0)
        {
            gamepanel.ShowTutorial();
        }

        GenerateMap();
        SetSkyBox();
        checkPointObj.transform.position = currentTrack._endAttachPoint.transform.position;
    }

    /// <summary>
    /// Only the current piece's coins go back to the pool here.
    /// </summary>
    public void WhenOutScene()
    {
        if (currentTrack != null)
        {
            for (int i = 0; i < currentTrack.myCoinLists.Count; i++)
            {
                EZ_PoolManager.Despawn(currentTrack.myCoinLists[i].transform);
            }
        }
      
        
        Resources.UnloadUnusedAssets();
    }

    public void GenerateMap()
    {
        GameObject result;

        if (currentTrack == null)
        {
            result = Instantiate(currentMapObj, idleSpawnPos, Quaternion.identity);
        }
        else {
            // The yaw builds up across pieces: 1 adds 90, 2 subtracts 90, 3 adds 180, and 0 sets
            // it back to 0. For example values 1, 1, 2 give 90, 180, 90.
            switch ((int)currentTrack.myRotValue)
            {
                case 0:
                    spawnAngle = 0;
                    break;
                case 1:
                    spawnAngle += 90;
                    break;
                case 2:
                    spawnAngle -= 90;
                    break;
                case 3:
                    spawnAngle += 180;
                    break;

            }
            spawnRot = Quaternion.Euler(0, spawnAngle, 0);
            result = Instantiate(currentMapObj, currentTrack._endAttachPoint.transform.position, spawnRot);
            // Trace: the first call makes A; the second makes B with before A; the third makes C,
            // shifting A to before-before; the fourth makes D and retires A, so up to four pieces
            // exist at that moment.
            if (beforebeforeTrack != null)
            {
                beforebeforeTrack.OnTrackDeSpawn();
                EZ_PoolManager.Spawn(despawnParticle.transform , beforebeforeTrack.transform.position , Quaternion.identity);
            }

            // The piece being retired is handed over before beforebeforeTrack is shifted below.
            StartCoroutine(StartDespawnCoin(beforebeforeTrack));
            if (beforeTrack != null)
            {
                beforebeforeTrack = beforeTrack;
            }
            beforeTrack = currentTrack;
        }

        currentTrack = result.gameObject.GetComponent<_Track>();
        SetCheckPoint();
        coinPos = currentTrack.coinPositions;
        StartCoroutine(SpawnCoin(coinPos));

        // The coroutine already holds the array, so clearing the field does not stop spawning.
        coinPos = null;
    }
    public IEnumerator SpawnCoin(Transform[] spawnPositions)
    {
        // Spawning starts after one second and places one coin per frame; isListed keeps a coin
        // from being added to a list twice.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < spawnPositions.Length; i++) {
            Transform spawnedCoin = EZ_PoolManager.Spawn(coin.transform, spawnPositions[i].transform.position, Quaternion.identity);
            yield return null;
           if(!spawnedCoin.gameObject.GetComponent<Coin>().isListed)
            {
                currentTrack.myCoinLists.Add(spawnedCoin.gameObject.transform);
                spawnedCoin.GetComponent<Coin>().isListed = true;
            }

        }
    }
    public void SetSkyBox()
    {
        // The skybox index comes from the map row at mapResourceIndex and must fall within
        // skyboxArray.
        GameManager.skyboxIndex = DBManager.Instance.mapdatas[GameManager.mapResourceIndex].skyboxindex;
        RenderSettings.skybox = skyboxArray[GameManager.skyboxIndex];
    }

    public Transform despawnParticle;
    /// <summary>
    /// Returns at once for null; otherwise despawns one coin per frame.
    /// </summary>
    public IEnumerator StartDespawnCoin(_Track oldTrack)
    {
        if (oldTrack != null)
        {
            for (int i = 0; i < oldTrack.myCoinLists.Count; i++)
            {
                EZ_PoolManager.Despawn(oldTrack.myCoinLists[i].transform);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Before the second piece exists the checkpoint sits at the only piece's end; after that it
    /// sits at the previous piece's end, where the newest piece was placed.
    /// </summary>
    public void SetCheckPoint()
    {
        if (beforeTrack != null)
        {
            checkPointObj.transform.position = beforeTrack._endAttachPoint.transform.position;
        }else
        {
            checkPointObj.transform.position = currentTrack._endAttachPoint.transform.position;
        }
    }
   private List<Transform> CurrentBGObject = new List<Transform>();
}

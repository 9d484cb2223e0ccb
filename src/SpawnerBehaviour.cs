/*
 * Spawns level pieces, fish schools, decoration groups and coast segments as this object's trigger
 * meets respawn markers. Start builds a ring of 60 respawner copies and picks the first piece from
 * the starting piece's viableNextPiece list. OnTriggerEnter sends each marker hit to CoastSpawner
 * or Spawner. Spawner places currentPiece according to its tag, then chooses the next piece,
 * taking it from urgentQueue first and otherwise at random from the spawned piece's testList. This
 * object's children serve as spawn points: child 0 for coasts, and children from 1 up for animals
 * and fish.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SpawnerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Number of fish placed each time a Fish_1 piece is spawned; index 0 reuses the Fish_1 piece
    /// itself.
    /// </summary>
    public int wantedFishAmount;
    public int pufferRand;
    public int limitForFishes;
    /// <summary>
    /// Incremented once for each island, boat, animal or hazard piece spawned.
    /// </summary>
    public int limitForFishesCount;
    public float timeForNextPiece;
    public float fishX;
    public float nextCoast;
    public float coastRate;
    public float maxCoastWait;
    public float angleRate;
    public bool angleFlag;
    public Transform animalCOG;
    public Transform respawnerParent;
    public GameObject currentPiece;
    public GameObject previousPiece;
    public GameObject[] fishes;
    public GameObject[] coasts;
    public GameObject respawner;
    public GameObject sea;
    /// <summary>
    /// Pieces that take priority over the random choice, used front first; it is cut to three
    /// entries whenever a Fish_1 piece spawns.
    /// </summary>
    public UnityScript.Lang.Array urgentQueue;
    public GameObject algae;
    public GameObject starfishes;
    public GameObject crab;

    public SpawnerBehaviour()
    {
        coastRate = 3f;
        timeForNextPiece = 2f;
        limitForFishes = 5;
        urgentQueue = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Waits timeForNextPiece seconds (2 by default) before spawning; it only runs when started as
    /// a coroutine.
    /// </summary>
    public virtual IEnumerator Waiter()
    {
        yield return new WaitForSeconds(timeForNextPiece);
        Spawner();
    }

    public virtual void Start()
    {
        int index = 0;
        GameObject respawnerCopy = null;
        // The starting piece's PieceInfo is read before currentPiece is replaced at the end of
        // Start.
        PieceInfo component = (PieceInfo) currentPiece.GetComponent(typeof(PieceInfo));
        angleRate = 6;
        // 60 copies at 6 degrees each make a full 360 degree ring; indices 0, 10, 20, 30, 40 and
        // 50 give six coast spawners.
        for (index = 0; index < 60; ++index)
        {
            respawnerCopy = (GameObject) Instantiate(respawner, transform.position, Quaternion.Euler(index * angleRate, 0.0f, 0.0f));
            respawnerCopy.transform.parent = respawnerParent;
            respawnerCopy.isStatic = true;
            if (index % 10 == 0)
                ((Respawner) respawnerCopy.GetComponent(typeof(Respawner))).isCoastSpawner = true;
        }

        // Random.Range with int bounds excludes the upper bound, so every entry can be picked; an
        // empty list fails here.
        currentPiece = component.viableNextPiece[UnityEngine.Random.Range(0, component.viableNextPiece.Length)];
    }

    public virtual void Spawner()
    {
        // While the player is dead or the sea is not up to speed, nothing spawns and currentPiece
        // is not advanced.
        if (PlayerController.killed || !SeaBehaviour.reachSpeed)
            return;
        GameObject piece = (GameObject) Instantiate(currentPiece, transform.position, transform.rotation);
        GameObject algaeGroup = (GameObject) Instantiate(algae, transform.position, transform.rotation);
        GameObject starfishGroup = (GameObject) Instantiate(starfishes, transform.position, transform.rotation);
        GameObject crabGroup = (GameObject) Instantiate(crab, transform.position, transform.rotation);
        piece.transform.parent = sea.transform;
        algaeGroup.transform.parent = sea.transform;
        // Starfish and crabs hang under the algae group, which hangs under the sea, so all three
        // move together.
        crabGroup.transform.parent = starfishGroup.transform.parent = algaeGroup.transform;
        PieceInfo component = (PieceInfo) piece.GetComponent(typeof(PieceInfo));
        if (piece.tag == "Island" || piece.tag == "Boat" || piece.tag == "Veleros")
        {
            // Islands and boats are dropped to y = -750 rather than staying at the spawner.
            piece.transform.position = new Vector3(0.0f, -750f, 0.0f);
            ++limitForFishesCount;
        }

        if (piece.tag == "Electric Eel" || piece.tag == "Hazard" || (piece.tag == "Shark" || piece.tag == "Whale") || piece.tag == "Octopus")
        {
            // The range starts at 1 so child 0, the coast spawn point, is never used; at least two
            // children are needed.
            int index = UnityEngine.Random.Range(1, transform.childCount);
            piece.transform.position = transform.GetChild(index).position;
            // On extreme and impossible a second copy is placed at another random spawn point.
            if (GameInfo.difficulty == GameDifficulty.extreme || GameInfo.difficulty == GameDifficulty.impossible)
            {
                GameObject secondPiece = (GameObject) Instantiate(currentPiece, transform.position, transform.rotation);
                secondPiece.transform.position = transform.GetChild(UnityEngine.Random.Range(1, transform.childCount)).position;
                if (piece.tag == "Electric Eel" || piece.tag == "Shark" || (piece.tag == "Whale" || piece.tag == "Octopus"))
                    secondPiece.transform.parent = animalCOG.transform;
                else
                    secondPiece.transform.parent = sea.transform;
                // The copy is removed when it lands within 3 units of the first, for example when
                // both picked the same child.
                if (Vector3.Distance(piece.transform.localPosition, secondPiece.transform.localPosition) < 3.0 || piece.transform.localPosition == secondPiece.transform.localPosition)
                    Destroy(secondPiece);
            }

            // Animals are parented under animalCOG; Hazard pieces stay under the sea.
            if (piece.tag == "Electric Eel" || piece.tag == "Shark" || (piece.tag == "Whale" || piece.tag == "Octopus"))
                piece.transform.parent = animalCOG.transform;
            ++limitForFishesCount;
        }

        if (piece.tag == "Fish_1")
        {
            float tilt = 0.0f;
            if (urgentQueue.length > 3)
                urgentQueue.length = 3;
            // Half the time a fish web from the piece's PieceInfo is added, rotated one degree
            // lower on x.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                GameObject web = (GameObject) Instantiate(component.fishWeb, transform.position, transform.rotation);
                Vector3 eulerAngles = web.transform.eulerAngles;
                eulerAngles.x -= 1f;
                web.transform.eulerAngles = eulerAngles;
            }

            for (int index = 0; index < wantedFishAmount; ++index)
            {
                if (index > 0)
                {
                    // The third fish (index 2) may be any prefab in fishes; the others come from
                    // the first three, so fishes needs at least three entries.
                    if (index == 2)
                        piece = (GameObject) Instantiate(fishes[UnityEngine.Random.Range(0, fishes.Length)], transform.position, transform.rotation);
                    else
                        piece = (GameObject) Instantiate(fishes[UnityEngine.Random.Range(0, 3)], transform.position, transform.rotation);
                    piece.transform.parent = sea.transform;
                }

                piece.transform.position = transform.GetChild(UnityEngine.Random.Range(1, transform.childCount)).position;
                piece.transform.parent = animalCOG.transform;
                Vector3 eulerAngles = piece.transform.eulerAngles;
                eulerAngles.x += tilt;
                piece.transform.eulerAngles = eulerAngles;
                // Each fish gets one degree less x rotation than the previous: 0, -1, -2 and so
                // on.
                --tilt;
            }
        }

        // component belongs to the piece spawned in this call, so its testList decides what comes
        // next.
        if (urgentQueue.length > 0)
        {
            currentPiece = urgentQueue[0] as GameObject;
            urgentQueue.RemoveAt(0);
        }
        else
            currentPiece = component.testList[UnityEngine.Random.Range(0, component.testList.length)] as GameObject;
    }

    /// <summary>
    /// Builds a coast from one of the first two prefabs at child 0, removes 4 or 5 random segments,
    /// then fans the rest out by 4 degrees each.
    /// </summary>
    public virtual void CoastSpawner()
    {
        int gaps = UnityEngine.Random.Range(4, 6);
        int angleStep = 4;
        GameObject coast = (GameObject) Instantiate(coasts[UnityEngine.Random.Range(0, 2)], transform.GetChild(0).position, transform.GetChild(0).rotation);
        coast.transform.parent = sea.transform;
        for (int index = 0; index < gaps; ++index)
        {
            // The last two children are never removed; detaching the child right away matters
            // because Destroy takes effect later, so childCount and later picks see only the
            // remaining segments.
            int gap = UnityEngine.Random.Range(0, coast.transform.childCount - 2);
            Destroy(coast.transform.GetChild(gap).gameObject);
            coast.transform.GetChild(gap).parent = null;
        }

        for (int index = 0; index < coast.transform.childCount - 1; ++index)
        {
            Vector3 localEulerAngles = coast.transform.GetChild(index).localEulerAngles;
            // Child k gets an x angle of -4k, for example child 3 gets -12 degrees; the last child
            // is set to +4 below.
            localEulerAngles.x = -index * angleStep;
            coast.transform.GetChild(index).localEulerAngles = localEulerAngles;
        }

        Vector3 eulerAngles = coast.transform.GetChild(coast.transform.childCount - 1).localEulerAngles;
        eulerAngles.x = angleStep;
        coast.transform.GetChild(coast.transform.childCount - 1).localEulerAngles = eulerAngles;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Respawn")
        {
            Respawner respawnerInfo = (Respawner) other.GetComponent(typeof(Respawner));
            // Markers without a Respawner component are handled as ordinary spawners.
            if (respawnerInfo != null && respawnerInfo.isCoastSpawner)
                CoastSpawner();
            else
                Spawner();
        }
    }

    public virtual void SpawnCheckPoint()
    {
        // Places currentPiece at the spawner without parenting it or choosing a next piece.
        Instantiate(currentPiece, transform.position, transform.rotation);
    }

    public virtual void Update()
    {
    }
}

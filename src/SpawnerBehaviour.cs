using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SpawnerBehaviour : MonoBehaviour
{
    public int wantedFishAmount;
    public int pufferRand;
    public int limitForFishes;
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

    public virtual IEnumerator Waiter()
    {
        yield return new WaitForSeconds(timeForNextPiece);
        Spawner();
    }

    public virtual void Start()
    {
        int index = 0;
        GameObject gameObject = null;
        PieceInfo component = (PieceInfo) currentPiece.GetComponent(typeof(PieceInfo));
        angleRate = 6;
        for (index = 0; index < 60; ++index)
        {
            gameObject = (GameObject) Instantiate(respawner, transform.position, Quaternion.Euler(index * angleRate, 0.0f, 0.0f));
            gameObject.transform.parent = respawnerParent;
            gameObject.isStatic = true;
            if (index % 10 == 0)
                ((Respawner) gameObject.GetComponent(typeof(Respawner))).isCoastSpawner = true;
        }

        currentPiece = component.viableNextPiece[UnityEngine.Random.Range(0, component.viableNextPiece.Length)];
    }

    public virtual void Spawner()
    {
        if (PlayerController.killed || !SeaBehaviour.reachSpeed)
            return;
        GameObject gameObject1 = (GameObject) Instantiate(currentPiece, transform.position, transform.rotation);
        GameObject gameObject2 = (GameObject) Instantiate(algae, transform.position, transform.rotation);
        GameObject gameObject3 = (GameObject) Instantiate(starfishes, transform.position, transform.rotation);
        GameObject gameObject4 = (GameObject) Instantiate(crab, transform.position, transform.rotation);
        gameObject1.transform.parent = sea.transform;
        gameObject2.transform.parent = sea.transform;
        gameObject4.transform.parent = gameObject3.transform.parent = gameObject2.transform;
        PieceInfo component = (PieceInfo) gameObject1.GetComponent(typeof(PieceInfo));
        if (gameObject1.tag == "Island" || gameObject1.tag == "Boat" || gameObject1.tag == "Veleros")
        {
            gameObject1.transform.position = new Vector3(0.0f, -750f, 0.0f);
            ++limitForFishesCount;
        }

        if (gameObject1.tag == "Electric Eel" || gameObject1.tag == "Hazard" || (gameObject1.tag == "Shark" || gameObject1.tag == "Whale") || gameObject1.tag == "Octopus")
        {
            int index = UnityEngine.Random.Range(1, transform.childCount);
            gameObject1.transform.position = transform.GetChild(index).position;
            if (GameInfo.difficulty == GameDifficulty.extreme || GameInfo.difficulty == GameDifficulty.impossible)
            {
                GameObject gameObject5 = (GameObject) Instantiate(currentPiece, transform.position, transform.rotation);
                gameObject5.transform.position = transform.GetChild(UnityEngine.Random.Range(1, transform.childCount)).position;
                if (gameObject1.tag == "Electric Eel" || gameObject1.tag == "Shark" || (gameObject1.tag == "Whale" || gameObject1.tag == "Octopus"))
                    gameObject5.transform.parent = animalCOG.transform;
                else
                    gameObject5.transform.parent = sea.transform;
                if (Vector3.Distance(gameObject1.transform.localPosition, gameObject5.transform.localPosition) < 3.0 || gameObject1.transform.localPosition == gameObject5.transform.localPosition)
                    Destroy(gameObject5);
            }

            if (gameObject1.tag == "Electric Eel" || gameObject1.tag == "Shark" || (gameObject1.tag == "Whale" || gameObject1.tag == "Octopus"))
                gameObject1.transform.parent = animalCOG.transform;
            ++limitForFishesCount;
        }

        if (gameObject1.tag == "Fish_1")
        {
            float num1 = 0.0f;
            if (urgentQueue.length > 3)
                urgentQueue.length = 3;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                GameObject gameObject5 = (GameObject) Instantiate(component.fishWeb, transform.position, transform.rotation);
                float webAngle = gameObject5.transform.eulerAngles.x - 1f;
                Vector3 eulerAngles = gameObject5.transform.eulerAngles;
                eulerAngles.x = webAngle;
                gameObject5.transform.eulerAngles = eulerAngles;
            }

            for (int index = 0; index < wantedFishAmount; ++index)
            {
                if (index > 0)
                {
                    if (index == 2)
                        gameObject1 = (GameObject) Instantiate(fishes[UnityEngine.Random.Range(0, fishes.Length)], transform.position, transform.rotation);
                    else
                        gameObject1 = (GameObject) Instantiate(fishes[UnityEngine.Random.Range(0, 3)], transform.position, transform.rotation);
                    gameObject1.transform.parent = sea.transform;
                }

                gameObject1.transform.position = transform.GetChild(UnityEngine.Random.Range(1, transform.childCount)).position;
                gameObject1.transform.parent = animalCOG.transform;
                float num2 = gameObject1.transform.eulerAngles.x + num1;
                Vector3 eulerAngles = gameObject1.transform.eulerAngles;
                eulerAngles.x = num2;
                gameObject1.transform.eulerAngles = eulerAngles;
                --num1;
            }
        }

        if (urgentQueue.length > 0)
        {
            currentPiece = urgentQueue[0] as GameObject;
            urgentQueue.RemoveAt(0);
        }
        else
            currentPiece = component.testList[UnityEngine.Random.Range(0, component.testList.length)] as GameObject;
    }

    public virtual void CoastSpawner()
    {
        int maxExclusive = UnityEngine.Random.Range(4, 6);
        int num1 = 4;
        GameObject gameObject = (GameObject) Instantiate(coasts[UnityEngine.Random.Range(0, 2)], transform.GetChild(0).position, transform.GetChild(0).rotation);
        gameObject.transform.parent = sea.transform;
        for (int index2 = 0; index2 < maxExclusive; ++index2)
        {
            int index3 = UnityEngine.Random.Range(0, gameObject.transform.childCount - 2);
            Destroy(gameObject.transform.GetChild(index3).gameObject);
            gameObject.transform.GetChild(index3).parent = null;
        }

        for (int index2 = 0; index2 < gameObject.transform.childCount - 1; ++index2)
        {
            int num2 = -index2 * num1;
            Vector3 localEulerAngles = gameObject.transform.GetChild(index2).localEulerAngles;
            localEulerAngles.x = num2;
            gameObject.transform.GetChild(index2).localEulerAngles = localEulerAngles;
        }

        Vector3 eulerAngles = gameObject.transform.GetChild(gameObject.transform.childCount - 1).localEulerAngles;
        eulerAngles.x = num1;
        gameObject.transform.GetChild(gameObject.transform.childCount - 1).localEulerAngles = eulerAngles;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Respawn")
        {
            Respawner respawnerInfo = (Respawner) other.GetComponent(typeof(Respawner));
            if (respawnerInfo != null && respawnerInfo.isCoastSpawner)
                CoastSpawner();
            else
                Spawner();
        }
    }

    public virtual void SpawnCheckPoint()
    {
        Instantiate(currentPiece, transform.position, transform.rotation);
    }

    public virtual void Update()
    {
    }
}

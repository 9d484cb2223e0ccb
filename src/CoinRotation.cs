/*
 * At start, relax mode destroys each coin's parent. Otherwise each coin gets a random y angle.
 * After that, each frame spins the coins that remain about their local y axis.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinRotation : MonoBehaviour
{
    private float coinRate;

    public Transform[] coins;

    public virtual void Start()
    {
        for (int i = 0; i < coins.Length; i++)
            if (GUISettingss.relaxMode)
                Destroy(coins[i].parent.gameObject);
            else
            {
                // The integer Range excludes the upper bound, so angles run from 0 to 358.
                int randomY = UnityEngine.Random.Range(0, 359);
                Vector3 angles = coins[i].localEulerAngles;
                angles.y = randomY;
                coins[i].localEulerAngles = angles;
            }
    }

    public virtual void  Update()
    {
        // The spin speed grows with the checkpoint. For example, checkpoint 3 gives a rate of 5.
        coinRate = SeaBehaviour.nextCheckPoint + 2;
        for (int i = 0; i < coins.Length; i++)
            if (coins[i] != null)
            {
                Vector3 angles = coins[i].localEulerAngles;
                // The step is per frame. For example, a rate of 5 with a 0.02 s frame adds 5.02
                // degrees.
                angles.y = angles.y + (Time.deltaTime + coinRate);
                coins[i].localEulerAngles = angles;
            }
    }
}

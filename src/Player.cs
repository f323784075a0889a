/*
 * Plays the Coin_Eat particle of this player's character when it touches a Coin-tagged object;
 * Awake chooses Player01's or Player02's effect from playerType.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public PlayerType playerType;
    private ParticleSystem coinEat;
    void Awake()
    {
        if(playerType==PlayerType.PLAYER01)
        {
            coinEat = GameObject.Find("Players/Player01/Character/Coin_Eat").GetComponent<ParticleSystem>();
        }
        else
        {
            coinEat = GameObject.Find("Players/Player02/Character/Coin_Eat").GetComponent<ParticleSystem>();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag=="Coin")
        {
            // An effect that is still playing is not restarted, so quick successive coins don't
            // cut it short.
            if (!coinEat.isPlaying)
            {
                coinEat.Play();
            }
        }
    }
}

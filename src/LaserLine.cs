/*
 * On touching a Player, sends the Laser found on or under the parent to Laser04Restore, hides this
 * line, and ends the game.
 */
using UnityEngine;

public class LaserLine : MonoBehaviour
{
    //当激光线接触到玩家时，收回激光并结束游戏
    private void OnTriggerEnter2D(Collider2D coll)
    {
       if(coll.gameObject.tag=="Player")
        {
            transform.parent.gameObject.GetComponentInChildren<Laser>().laserPhase = LaserPhase.Laser04Restore;
            gameObject.SetActive(false);
            GameControl.instance.GameOver(coll.gameObject);
        }
    }


}

/*
 * Debug input: number keys 1 to 4 apply random damage, healing, mana use or mana gain to the
 * tagged player.
 */
using UnityEngine;

public class SInputTest : MonoBehaviour
{
    private SPlayer player;

    void Start()
    {
        // Requires a Player-tagged object; the check below skips input if it lacks SPlayer.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<SPlayer>();
    }

    void Update()
    {
        if (player != null)
        {

            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                player.TakeDamage(Random.Range(1f, 10f));
            }


            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                player.RegainHealth(Random.Range(1f, 10f));
            }


            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                player.UseMana(Random.Range(1f, 10f));
            }


            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                // Rolls up to 100, refilling a default-size mana bar.
                player.RegainMana(Random.Range(1f, 100f));
            }
        }
    }
}

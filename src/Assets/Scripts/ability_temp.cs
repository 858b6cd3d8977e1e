/*
 * Draw, cast and dead skill hooks with empty bodies.
 */
using UnityEngine;
public class ability_temp : MonoBehaviour
{
    GameManager gameManager;
    CardModel cardModel;
    public void draw_skill()
    {
    }
    public void cast_skill()
    {
    }
    public void dead_skill()
    {
    }
}

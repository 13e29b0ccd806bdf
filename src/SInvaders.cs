/*
 * Spawns a grid of invaders centred on this object, one prefab per row, and can step the holder
 * down one unit.
 */
using UnityEngine;

public class SInvaders : MonoBehaviour
{
    [SerializeField]
    private GameObject[] mInvaders;

    [SerializeField]
    private GameObject mInvaderHolder;

    [SerializeField]
    private int mRows = 5;

    [SerializeField]
    private int mColumns = 10;


    void Awake()
    {
        for (int row = 0; row < mRows; row++)
        {
            // Grid spacing is 2 units; with 10 columns and 5 rows the offsets run x from -9 to 9
            // and y from -4 to 4.
            float width = 2.0f * (mColumns - 1);
            float height = 2.0f * (mRows - 1);

            Vector2 centerSet = new Vector2(-width / 2, -height / 2);
            Vector3 rowPosition = new Vector3(centerSet.x, centerSet.y + (row * 2.0f), 0.0f);

            for (int col = 0; col < mColumns; col++)
            {
                // mInvaders needs at least mRows entries, indexed by row.
                GameObject invader = Instantiate(mInvaders[row], transform);
                Vector3 invaderPosition = rowPosition;
                invaderPosition.x += col * 2.0f;
                invader.transform.localPosition = invaderPosition;
            }
        }

    }

    public void MoveDown()
    {
        Debug.Log("Invader: Moving Down!");
        mInvaderHolder.transform.position = new Vector3(0f, mInvaderHolder.transform.position.y - 1.0f, 0f);
    }
}

/*
 * Launches a bullet upward on spawn and, when it touches an enemy, destroys both and adds ten
 * points to the score keeper.
 */
using UnityEngine;

public class SBulletMove : MonoBehaviour
{
    [SerializeField]
    private float mMoveSpeed = 10.0f;

    private SScoreKeeper mScoreKeeper;

    private Rigidbody mRBody;

    // Start is called before the first frame update
    void Start()
    {
        mRBody = GetComponent<Rigidbody>();

        mRBody.AddForce(Vector3.up * mMoveSpeed, ForceMode.Impulse);

        // Requires an object tagged GameController carrying SScoreKeeper when the bullet spawns.
        mScoreKeeper = GameObject.FindGameObjectWithTag("GameController").GetComponent<SScoreKeeper>();
    }

   private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            Destroy(other.gameObject);
            mScoreKeeper.AddScore(10);
            Destroy(gameObject);
        }
    }
}

/*
 * Tracks player health and mana, mirrors them on two sliders, moves horizontally and fires a
 * bullet when mana is full; other scripts adjust stats through the public methods. Start must run
 * before Update or those methods, since it fills the bars and caches the rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;

public class SPlayer : MonoBehaviour
{
    public string Player {get; private set;}

    [SerializeField]
    private string mCharacterName = "";
    
    [SerializeField]
    private float mMaxHealth = 100.0f;

    [SerializeField]
    private float mCurrentHealth;

    [SerializeField]
    private float mMaxMana = 100.0f;

    [SerializeField]
    private float mCurrentMana;

    [SerializeField]
    private float mMovementSpeed = 8.0f;

    [SerializeField]
    private float manaRegenSpeed;

    [SerializeField]
    private bool bIsDead;

    [SerializeField]
    private SPlayer mPlayer;

    [SerializeField]
    private Slider mHealthSlider;

    [SerializeField]
    private Slider mManaSlider;

    [SerializeField]
    private GameObject mBulletPrefab;

    [SerializeField]
    private Transform mBulletSpawn;

    private Rigidbody mRBody;

    void Start()
    {
        Player = mCharacterName;
        mCurrentHealth = mMaxHealth;
        mHealthSlider.maxValue = mMaxHealth;
        mHealthSlider.value = mCurrentHealth;
        mRBody = GetComponent<Rigidbody>();

        mCurrentMana = mMaxMana;
        mManaSlider.maxValue = mMaxMana;
        mManaSlider.value = mCurrentMana;
    }

    void Update()
    {
        // With keys the raw axis is -1, 0 or 1, so motion starts and stops with no smoothing.
        float h = Input.GetAxisRaw("Horizontal");


        mRBody.linearVelocity = new Vector3(h, 0.0f, 0.0f) * mMovementSpeed;


        if (mCurrentMana < mMaxMana)
        {
            // Regen is per second; at 100 max and a regen of 20, an empty bar refills in 5
            // seconds. At zero regen only RegainMana refills it.
            mCurrentMana += manaRegenSpeed * Time.deltaTime;
            mCurrentMana = Mathf.Clamp(mCurrentMana, 0, mMaxMana);
            mManaSlider.value = mCurrentMana;
        }


        if (Input.GetKeyDown(KeyCode.Space) && mCurrentMana >= mMaxMana)
        {
            Instantiate(mBulletPrefab, mBulletSpawn.position, Quaternion.identity);
            // Firing drains all mana, so shots are spaced by the full refill time.
            UseMana(mMaxMana);
        }
    }


    public void TakeDamage(float damageTaken)
    {
        mCurrentHealth -= damageTaken;
        // Clamping means negative damage heals up to max, and the death check below sees exactly
        // 0.
        mCurrentHealth = Mathf.Clamp(mCurrentHealth, 0, mMaxHealth);
        mHealthSlider.value = mCurrentHealth;

        Debug.Log(Player + " took " + damageTaken.ToString() + " damage. ");

        // Death is logged and sets bIsDead; play continues.
        if (mCurrentHealth <= 0)
        {
            bIsDead = true;
            Debug.Log(Player + " has died! ");
        }
    }


    public void RegainHealth(float health)
    {
        mCurrentHealth = Mathf.Clamp(mCurrentHealth + health, 0, mMaxHealth);
        mHealthSlider.value = mCurrentHealth;
    }


    public void UseMana(float manaUsed)
    {
        mCurrentMana -= manaUsed;
        mCurrentMana = Mathf.Clamp(mCurrentMana, 0, mMaxMana);
        mManaSlider.value = mCurrentMana;
    }


    public void RegainMana(float manaGained)
    {
        mCurrentMana = Mathf.Clamp(mCurrentMana + manaGained, 0, mMaxMana);
        mManaSlider.value = mCurrentMana;
    }

    public void Pause()
    {
        // Freezes deltaTime-based regen and physics; SLoseBox.Start resets timeScale to 1.
        Time.timeScale = 0.0f;
    }
}

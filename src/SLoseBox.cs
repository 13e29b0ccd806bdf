/*
 * Shows a loss message and freezes time when an enemy reaches this trigger.
 */
using TMPro;
using UnityEngine;


public class SLoseBox : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI mLoseText;

    void Start()
    {
        // timeScale is global, so this clears any earlier freeze.
        Time.timeScale = 1.0f;

        mLoseText.text = "";
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            mLoseText.text = "You've Been Terminated!";
            Time.timeScale = 0;
        }
    }
}

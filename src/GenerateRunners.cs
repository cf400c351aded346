/*
 * Sets the starting interface state on Start by showing the normal score panel, hiding the
 * progress bar, coins panel, hero icon and enemy bonus, and disabling the enemy score's UILabel
 * component.
 */
using UnityEngine;
public class GenerateRunners : MonoBehaviour
{
    [Header("Interface Elements")]
    public GameObject normalScorePanel;
    public GameObject progressBar;
    public GameObject coinsPanel;
    public GameObject heroIcon;
    public GameObject enemyScore;
    public GameObject enemyBonus;

    void Start()
    {
        normalScorePanel.SetActive(true);
        progressBar.SetActive(false);
        coinsPanel.SetActive(false);
        heroIcon.SetActive(false);
        enemyScore.GetComponent<UILabel>().enabled = false;
        enemyBonus.SetActive(false);
    }
    void FixedUpdate()
    {
    }

}

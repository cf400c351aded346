/*
 * Runs a combo multiplier: score events raise it, collision and fall events reset it, and a timer
 * drains between events. The multiplier is shown as "x" plus bonusPart and written, as bonusFull,
 * into static coefficients. In stack mode the timer fills toward lifeTimeIndicator, each full bar
 * adds one level and an empty bar drops one. Otherwise each event adds bonusStep, and an empty bar
 * resets everything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BonusController : MonoBehaviour {
	public static BonusController instance;

	public bool isbonusForCoints ;
    public bool isbonusForScore;



	public float bonusFull;
	public float bonusPart;
	public float bonusStart;
	public float bonusStep;


	public float lifeTimeIndicator;
	public float timeIndicator;
	public float timeXfactor;
	public float timeDeltaXFactor;

  



    public Image bonusIndicator;
	public Text  bonusText;
	public bool isBonus;

	public bool isUseTime;
	public bool isUseStackBonus;
	public bool isUseFullBonus;
	void Awake() 
	{
		if( SceneManager.GetActiveScene().name == "game_ragdoll"
		   ||SceneManager.GetActiveScene().name == "game_Train"
		   ||SceneManager.GetActiveScene().name == "game_Const"
		   || (PlayerPrefsHelper.GetInt("tutorial",0) == 0 && GAME_CONTROLLER.GameMode !="Runners"))
			Destroy(gameObject);

		instance = this;
		bonusPart = bonusStart; bonusFull = bonusStart;
		bonusIndicator.fillAmount = 0;
		ShowBonus();

		if(CustomeBalance.instance)
		{
			bonusStart 		= CustomeBalance.ComboXStart ;
			timeXfactor 	= CustomeBalance.ComboSpeedDownCoef;
			bonusStep 		= CustomeBalance.ComboStep;
			isbonusForCoints= CustomeBalance.ComboForCoins;
			isbonusForScore = CustomeBalance.ComboForScore;
		}

	}
	

	void Start() 
	{
		
	}

	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		UnSubscribe();
	}

	
	/// <summary>
	/// UnSubscribe mirrors this, including the isbonusForCoints check on the BonusUp handler.
	/// </summary>
	void Subscribe()
	{
        if (isbonusForCoints)
            Timefortrick.ScoreChange += BonusUp;
		Collisions.ScoreChange += BonusDown;
		
		fall_level_2.HeroFall += BonusDown;
	}
	
	void UnSubscribe()
	{
		if (isbonusForCoints)
			Timefortrick.ScoreChange -= BonusUp;
		Collisions.ScoreChange -= BonusDown;
		
		fall_level_2.HeroFall -= BonusDown;
	}
	
	void FixedUpdate()
	{
		if(isBonus)
		ShowIndicator();
		
	}
	
	/// <summary>
	/// Drain speed scales with the current multiplier and grows on every call as timeDeltaXFactor
	/// climbs, so long combos decay faster. BonusUp and BonusDown reset that factor to 0.5.
	/// </summary>
	void TimeIndicatorDown()
	{
		timeIndicator -= Time.deltaTime*bonusFull*timeXfactor*timeDeltaXFactor;
		timeDeltaXFactor += Time.deltaTime*0.1f* bonusFull;
	}
	
	void ShowIndicator()
	{
		if(isUseTime)
		{

			if(timeIndicator > 0)
			{
				if(isUseStackBonus)
				{

					// In stack mode the timer only drains once it is at or below a full bar.
					if(timeIndicator <= lifeTimeIndicator)
					{					
						TimeIndicatorDown();
					}
				}
				else
				{

					
					TimeIndicatorDown();
				}
			}
			else
			{
				if(isUseStackBonus)
				{

					// While bonusPart is above 1, an empty bar drops one level and refills the
					// bar. At 1 or less, the bar stays empty.
					if(bonusPart>1)
					{
						bonusPart -=1;
						bonusFull = Mathf.Floor(bonusPart);
						timeIndicator = lifeTimeIndicator;
						bonusIndicator.fillAmount = 1;
						ShowBonus();
					}
					
				}
				else
				{
					BonusDown();
				}
				
			}
			
		}


		// The fill ratio goes from 0 to 1 as timeIndicator goes from 0 to lifeTimeIndicator.
		bonusIndicator.fillAmount = timeIndicator/lifeTimeIndicator;
	}
	
	
	public void BonusUp()
	{
		if(isUseStackBonus)
		{		
			// Example with lifeTimeIndicator 10 and bonusStep 0.5: a timer at 6 becomes 11 and
			// passes the bar, so bonusPart rises by one and the timer carries over as 1.
			if(timeIndicator >= lifeTimeIndicator)
			{
				timeIndicator = lifeTimeIndicator*bonusStep;

			}
			
			else
			{				
				timeIndicator += lifeTimeIndicator*bonusStep;
				
				if(timeIndicator >= lifeTimeIndicator)
				{
					bonusPart++;
					timeIndicator -= lifeTimeIndicator;
					
				}
				
			}
			
		}
		else
		{			
			// Rounds to one decimal, so 1 plus a step of 0.1 gives 1.1.
			bonusPart = Mathf.Round((bonusPart+bonusStep)*10)/10;
			timeIndicator =  lifeTimeIndicator;
			
		}
		if(isUseFullBonus)
		{ 
			bonusFull = Mathf.Floor(bonusPart);
		}
		else
		{
			bonusFull = bonusPart;
		}
		timeDeltaXFactor =0.5f;
		ShowBonus();
		isBonus = true;
	}
	
	public  void BonusDown()
	{
        
         timeDeltaXFactor =0.5f;

		timeIndicator = 0;
		bonusPart = bonusStart;
		bonusFull = bonusStart;
		bonusIndicator.fillAmount = 0;
		ShowBonus();
		isBonus = false;
        
      
	}
	public void BonusDown(int i)
	{

		timeDeltaXFactor =0.5f;
		timeIndicator = 0;
		bonusPart = bonusStart;
		bonusFull = bonusStart;
		bonusIndicator.fillAmount = 0;
		        
		ShowBonus();
		isBonus = false;
        
    }
	
	public void ShowBonus()
	{
		bonusText.text = "x" + bonusPart;
        NewCoefficient();
    }

    void NewCoefficient()
    {
        // Runners mode feeds the score coefficient whatever isbonusForScore is.
        if (GAME_CONTROLLER.GameMode == "Runners" || isbonusForScore)

        {
            Timefortrick.coefficient = this.bonusFull;
        }

        if (isbonusForCoints)
        {
            NewBehaviourScript.coefficient = this.bonusFull;
        }
    }
}

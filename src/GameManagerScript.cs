/*
 * Runs a round. It spawns saucers on a shrinking interval, keeps a running count of active attacks
 * for the warning sign and removes a life icon per lost house. It also scores killed saucers and
 * ends the game on the third loss, saving the best score in PlayerPrefs. In a web build it also
 * checks where the game was loaded from, and once 60 s have passed it freezes play if that check
 * failed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour 
{
	public GameObject enemyPrefab;
	float spawnTimer;
	public float spawnTime;
	public GameObject[] lives;
	int housesDestroyed;
	public Text points;
	public int totalPoints;
	public GameObject[] endGame;
	public GameObject endGameAnimation;
	public Text gameOver;
	public Text showScore;
	public Text showHighscore;
	public Text newRecord;
	float highscore;
	public int totalSpawned = 1;
	public Renderer warningSign;
	float alienWarnings;
	public Image copyrightImage;
	public Text copyrightText;
	public Image[] pirateImages;
	public Text[] pirateText;
	bool isPirated;
	
	void Start()
	{
		highscore = PlayerPrefs.GetFloat("Highscore", 0f);
	}
	
	void Update()
	{
		if(Application.isWebPlayer == true)
		{
			if(Application.srcValue != "SteveTheBird.unity3d")
			{
				isPirated = true;
			}
			
			if(string.Compare(Application.absoluteURL, "http://games.example/SteveTheBird.unity3d", true) != 0)
			{
				isPirated = true;
			}	
		}
		
		// realtimeSinceStartup keeps running while timeScale is 0, so pirateMode is reapplied
		// every frame after the first minute.
		if(Time.realtimeSinceStartup > 60)
		{ 
			if(isPirated == true)
			{
				pirateMode();
			}
		}
		
		spawnUFO();
	}
	
	public void showWarning(float number)
	{
		// Positive calls start an attack and negative calls end one. The sign stays on while the
		// sum is above zero.
		alienWarnings += number;
		
		if(alienWarnings > 0)
		{
			warningSign.enabled = true;
		}
		
		else
		{
			warningSign.enabled = false;	
		}
	}
	
	void spawnUFO()
	{
		spawnTimer += Time.deltaTime;
		
		if(spawnTimer > spawnTime)
		{
			Instantiate(enemyPrefab, new Vector3(0,0, 0.76f), Quaternion.identity);	
			// totalSpawned starts at 1. With spawnTime 10, five spawns at ×0.9 leave about 5.9 s,
			// and three at ×0.95 leave about 5.06 s. Later spawns shrink it by 1% each.
			if(totalSpawned <= 5)
			{
				spawnTime = spawnTime*0.9f;
			}
			
			else if(totalSpawned <= 8 && totalSpawned > 5)
			{
				spawnTime = spawnTime*0.95f;	
			}
			
			else if(totalSpawned > 8)
			{
				spawnTime = spawnTime*0.99f;	
			}
			
			spawnTimer = 0;
			totalSpawned++;
		}
	}
	
	public void flash(float lerp)
	{
		// The icon at index housesDestroyed is the next life to be lost; lerp 0 returns it to
		// white.
		if(lives[housesDestroyed] != null)
		{
			lives[housesDestroyed].GetComponent<Image>().color = Color.Lerp(Color.white, new Color(0, 0, 0, 0.25f), lerp);
		}		
	}
	
	public void HouseDestroyed(string name, int method)
	{
		Destroy(lives[housesDestroyed]);	
		housesDestroyed++;
		
		// The third lost house, when the count reaches 3, ends the game.
		if(housesDestroyed > 2)
		{
			lostGame();
		}
	}
	
	public void AlienDied()
	{
		totalPoints++;
		points.text = "" + totalPoints;
		GetComponent<AudioSource>().Play();
	}
	
	void lostGame()
	{
		// A new record hides the old best; otherwise the best is shown only if one exists.
		if(totalPoints > highscore)
		{
			highscore = totalPoints;
			PlayerPrefs.SetFloat("Highscore", highscore);
			newRecord.text = "NEW RECORD!?!";
			newRecord.enabled = true;
		}
		
		else if(highscore > 0)
		{
			showHighscore.text = "Best : " + highscore;
			showHighscore.enabled = true;
		}
		
		// A huge negative timer keeps spawnUFO from reaching spawnTime again in this round.
		spawnTimer = -99999999;
		foreach(GameObject go in endGame)
		{
			if(go != null)
			{
				Destroy(go);
			}
		}
		
		Instantiate(endGameAnimation, Vector3.zero, Quaternion.identity);
		
		gameOver.enabled = true;
		showScore.text = "SCORE : " + totalPoints;
		showScore.enabled = true;
		copyrightImage.enabled = true;
		copyrightText.enabled = true;
	}
	
	void pirateMode()
	{
		foreach(Text te in pirateText)
		{
			te.enabled = true;
		}
		foreach(Image im in pirateImages)
		{
			im.enabled = true;
		}
		Time.timeScale = 0;
	}
}

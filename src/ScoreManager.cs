/*
 * Tracks distance, coin and enemy counts during a run, shows them in text fields, and keeps the
 * best score and the total coins in PlayerPrefs. A repeating invoke of increaseScore adds one
 * point every 0.1 s while Config reports play, and it raises speed values in Config.
 * startScoreCounting, pauseScoreCounting and continueScoreCounting start and stop that timer.
 * showPanel works out the final score, saves any records and starts a second repeating invoke that
 * counts the shown score up in about 30 steps. Awake keeps the first instance in the static field
 * and destroys later copies.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreManager : MonoBehaviour {
	public Text txtCoin;
	public Text txtEnemy;
	public Text txtFar;

	public Text txtPanelCoin;
	public Text txtPanelEnemy;
	public Text txtPanelFar;

	public Text txtScore;
	public Text txtBestScore;
	public Text txtTotalCoin;
	
	public GameObject gameScorePanel;
	
	private int coinCount = 0;
	private int enemyCount = 0;
	private int score = 0;
	private int bestScore = 0;
	private int totalCoin = 0;

	private float delayCountingScore = 0;
	private float delayCountingBestScore = 0;
	private float delayCountingStep = 0;
	private bool delayCountingIsNewScore = false;

	public static ScoreManager instance = null;
	
	void Awake(){
		if(instance == null){
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}
	
	void Start(){
		initScore ();
		Config.setupDoubleCoin();
	}

	public void showPanel(){
		gameScorePanel.SetActive (true);
		updatePanelScore ();
	}

	public void updatePanelScore(){
		delayCountingIsNewScore = false;
		// Coins and enemies each count double in the final score, so 10 coins, 3 enemies and score
		// 200 give 20 + 6 + 200 = 226.
		int bScore = coinCount * 2 + enemyCount * 2 + score;

		txtPanelFar.text = score + "";
		txtPanelCoin.text = coinCount + "";
		txtPanelEnemy.text = enemyCount + "";

		// Each call adds this run's coins to the total and saves it at once.
		totalCoin += coinCount;
		saveTotalCoinToRef ();
		txtTotalCoin.text = "Total Coin: " + totalCoin.ToString ("### ###");

		if(bScore > bestScore){
			bestScore = bScore;
			saveScoreToRef();
			delayCountingIsNewScore = true;
		}
		txtBestScore.text = "Best Score: " + bestScore.ToString ("### ###");
		// delay count coin and score
		delayCountingBestScore = bScore;
		delayCountingScore = 0;
		// The step is a thirtieth of the target, so with ticks every 0.1 s the count-up takes
		// about 30 ticks, about 3 s; a target of 226 gives a step of about 7.53.
		delayCountingStep = delayCountingBestScore/30;
		InvokeRepeating ("startDelayCountingScore", 0.1f, 0.1f);
	}

	private void startDelayCountingScore(){
		delayCountingScore += delayCountingStep;

		// The tick that reaches or passes the target clamps to it and stops the timer; a target of
		// 0 stops on the first tick.
		if (delayCountingScore >= delayCountingBestScore) {
			delayCountingScore = delayCountingBestScore;
			stopDelayCountingScore ();
		}
		int delay = (int)delayCountingScore;
		if (txtScore != null) {
			txtScore.text = delay.ToString ("### ###");
			SoundManager.instance.playCoin(); 
		}
	}

	public void stopDelayCountingScore(){
		// This cancels only the count-up, not the increaseScore timer.
		CancelInvoke ("startDelayCountingScore");
		// The best-score sound plays once, when the count-up finishes or is stopped, and only if
		// this panel set a new record.
		if (delayCountingIsNewScore) {
			SoundManager.instance.playBestScore();
			delayCountingIsNewScore = false;
		}
	}

	public void hidePanel(){
		gameScorePanel.SetActive (false);
		stopDelayCountingScore ();
	}
	
	public void initScore(){
		loadScoreFromRef ();
		updateUI ();
	}
	
	public void loadScoreFromRef(){
		// A missing key yields 0.
		bestScore = PlayerPrefs.GetInt("HiScore",0);
		totalCoin = PlayerPrefs.GetInt("total_coin",0);
	}
	
	public void saveScoreToRef(){
		PlayerPrefs.SetInt("HiScore",bestScore);
	}

	public void saveTotalCoinToRef(){
		PlayerPrefs.SetInt("total_coin",totalCoin);
	}

	public void savePlayerPrefs(){
		saveScoreToRef ();
		saveTotalCoinToRef ();
	}
	
	public void resetScore(){
		score = 0;
		enemyCount = 0;
		coinCount = 0;
		updateUI ();
	}
	
	public int getScore(){
		return score;
	}
	
	public void startScoreCounting(){
		resetScore ();
		// CancelInvoke with no arguments cancels every invoke on this component, including a
		// running count-up, before the point timer starts.
		CancelInvoke ();
		InvokeRepeating ("increaseScore", 0.1f,0.1f);
	}
	
	public void updateUI(){
		updateCoinUI ();
		updateEnemyUI ();
		updateScoreUI ();
	}

	public void pauseScoreCounting(){
		CancelInvoke ();
	}
	
	public void continueScoreCounting(){
		// This adds a repeating invoke without cancelling first, so it expects pauseScoreCounting
		// to have run before it.
		InvokeRepeating ("increaseScore", 0.1f,0.1f);
	}
	
	public void increaseEnemy(int val = 1){
		enemyCount += val;
		updateEnemyUI ();
	}
	
	private void updateEnemyUI(){
		txtEnemy.text = enemyCount +"";
	}

	public void increaseCoin(int val = 1){
		// Double-coin mode doubles each pickup, so a value of 3 adds 6.
		if(Config.isDoubleCoin){
			coinCount += val * 2;
		}else{
			coinCount += val;
		}
		updateCoinUI ();
	}
	
	private void updateCoinUI(){
		txtCoin.text = coinCount +"";
	}
	
	private void increaseScore(){
		// The timer keeps running while not playing, but those ticks change nothing.
		if (Config.isPlayingGame()) {
			score ++;
			updateScoreUI ();
			_adjustSpeedBaseOnScore ();
		}
	}

	private void _adjustSpeedBaseOnScore(){
		// Integer division raises speed in steps every 100 points. Score 450 gives step 4, so
		// enemySpeedExtra is 0.092 and heroMovingSpeed is 0.32. From 1500 on, the values stay at
		// step 14: 0.322 and 0.62.
		if (score < 1500) {
			Config.enemySpeedExtra = (score / 100) * 0.023f;
			Config.heroMovingSpeed = 0.2f + (score / 100) * 0.03f;
		}
	}

	private void updateScoreUI(){
		txtFar.text = score +"";
	}
}

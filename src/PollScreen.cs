/*
 * Runs a poll in two steps: the age question first, then the rating questions. Init creates the
 * rating questions from the application poll as inactive children of a grid. Show fades in the age
 * question and resets each rating question's text and alpha. ShowQuestions hides the age question
 * and fades in the rest. ShowProgress hides the questions and starts a spinner timer. Init must
 * run before Show and ShowProgress, since the questions and the timer are created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class PollScreen : MonoBehaviour {
	
	public UIGrid questionsGO;
	public GameObject ageAnswers;
	
	public GameObject questionPrefab;
	
	private List<Question> questions;
	
	public AgeQuestion ageQuestion;
	
	public UILabel sendText;
	
	public enum State {
		Age,
		Questions
	}
	
	public State state;
	
	public UISprite progressSprite;
	public UILabel progressLabel;
	
	private Timer progressTimer;

	public void Init() {
		questions = new List<Question>();

		List<PollQuestion> pollQuestions = DataManager.Instance.ApplicationPoll.Questions;
		ageQuestion.pollQuestion = DataManager.Instance.ApplicationPoll.AgeQuestion;
		
		GameObject newGo;
		Question question;
		for(int i = 0; i < pollQuestions.Count; i++) {
			newGo = Instantiate(questionPrefab) as GameObject;
			// Each question object is named by its index in the poll's list.
			newGo.name = "" + i;
			newGo.transform.parent = questionsGO.gameObject.transform;
			newGo.transform.localScale = new Vector3(1, 1, 1);
			
			question = newGo.GetComponent<Question>();
			question.pollQuestion = pollQuestions[i];
			
			questions.Add(question);
			
			newGo.SetActiveRecursively(false);
		}
		
		questionsGO.Reposition();

		progressLabel.alpha = 0;
		progressSprite.alpha = 0;
		
		
		// The timer is added once here but not started; ShowProgress starts it.
		progressTimer = gameObject.AddComponent<Timer>();
		progressTimer.startAutomatically = false;
		progressTimer.repeatRate = Constants.LoadingProgressTime;
	}
	
	public void Show() {
		sendText.text = LocaleManager.GetText("ui_next");
		ageQuestion.Show();
		
		if(LocaleManager.CurrentLanguage == "en") {
			// For English, the answer column is moved to x = -250; other languages keep the
			// scene's position.
			ageAnswers.transform.localPosition = new Vector3(-250, ageAnswers.transform.localPosition.y, ageAnswers.transform.localPosition.z);
		}

		foreach(Question question in questions) {
			question.SetText(question.pollQuestion.Text);
			// Hide sets the question's alpha to zero at once, so only ShowQuestions makes them
			// visible.
			question.Hide();
		}
	}
	
	public void ShowQuestions() {
		sendText.text = LocaleManager.GetText("ui_send");
		
		state = State.Questions;
		
		ageQuestion.Hide();
		
		foreach(Question question in questions) {
			question.Show();
		}
	}
	
	public void ShowProgress() {
		foreach(Question question in questions) {
			question.Hide();
		}
		
		progressLabel.alpha = 1;
		progressSprite.alpha = 1;
		
		progressLabel.text = "0%";
		
		progressTimer.OnTimer += OnProgressTimer;
		progressTimer.StartTimer();
	}
	
	void OnProgressTimer() {
		// Each tick turns the spinner by a further -36 degrees around z, so ten ticks make one
		// full turn.
		progressSprite.transform.localRotation = Quaternion.Euler(0, 0, progressSprite.transform.localRotation.eulerAngles.z - 36);
	}
}

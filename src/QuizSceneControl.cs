/*
 * Runs a one-question quiz screen: Start takes the quiz waiting on the app instance, and showQuiz
 * builds one answer row per answer under stack. Picking a row deselects the others and shows the
 * done button; onDone locks the rows and sends the chosen index to the server. A correct answer
 * opens a popup leading to the spin scene and a wrong one a popup leading to the camera scene,
 * while a failure reopens the controls and shows the error message.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuizSceneControl : MonoBehaviour {

    [SerializeField]
    private Text title = null;

    [SerializeField]
    private Transform stack = null;

    [SerializeField]
    private Button doneButton = null;

    [SerializeField]
    private QuizAnswer answerPrefab = null;

    [SerializeField]
    private MessagePopup popup = null;

    private List<QuizAnswer> answerButtons;

    private QuizAnswer selectedAnswer;

    private ServerQuiz quiz;

    private void Start() {
        doneButton.gameObject.SetActive(false);
        showQuiz(MApp.instance.waitingQuiz);
        // Clearing the waiting quiz right after reading it means it is shown only once.
        MApp.instance.waitingQuiz = null;
    }

    public void showQuiz(ServerQuiz quiz) {
        this.quiz = quiz;
        title.text = quiz.question;
        var answerButtons = new List<QuizAnswer>();
        foreach (var answer in quiz.answers) {
            GameObject g = Instantiate(answerPrefab.gameObject);
            QuizAnswer button = g.GetComponent<QuizAnswer>();
            button.setText(answer);
            button.onSelection = onSelection;
            // Passing false keeps the prefab's local layout instead of its world position.
            g.transform.SetParent(stack, false);
            answerButtons.Add(button);
        }
        this.answerButtons = answerButtons;
    }

    private void onSelection(QuizAnswer answer) {
        selectedAnswer = answer;
        foreach (var button in answerButtons) {
            if (button != answer) {
                button.setSelected(false);
            }
        }
        doneButton.gameObject.SetActive(true);
    }

    public void onDone() {
        doneButton.gameObject.SetActive(false);
        foreach (var button in answerButtons) {
            button.GetComponent<Button>().enabled = false;
        }
        var server = MApp.instance.server;
        // The index follows quiz.answers order, e.g. picking the third answer sends 2; task.Result
        // rethrows a failure as AggregateException, whose first inner message is shown.
        server.answerQuiz(quiz.id, answerButtons.IndexOf(selectedAnswer)).ContinueOn(server.queue, task => {
            try {
                showResult(task.Result);
            } catch (AggregateException e) {
                showError(e.Flatten().InnerExceptions.First().Message);
            }
        });
    }

    private void showResult(bool correct) {
        if (correct) {
            popup.setData("Tillykke!", "Du har vundet et ekstra spin", "Spin", null, (x) => {
                SceneManager.LoadScene(MAppConstants.SCENE_SPIN);
            });
        } else {
            popup.setData("Desværre", "Intet held denne gang", "Okay", null, (x) => {
                SceneManager.LoadScene(MAppConstants.SCENE_CAMERA);
            });
        }
        popup.Open();
        popup.animateIn();
    }

    private void showError(string message) {
        // Undoes what onDone disabled so the player can answer again.
        doneButton.gameObject.SetActive(true);
        foreach (var button in answerButtons) {
            button.GetComponent<Button>().enabled = true;
        }
        popup.setData("Hov!", message, "Prøv igen", null, x => {
            popup.animateOut();
        });
        popup.Open();
        popup.animateIn();
    }
}

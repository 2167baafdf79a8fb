/*
 * Steps through tutorial pages, showing one window and its text at a time. After the last page it
 * hides itself and tells MapController to resume the day.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutor : MonoBehaviour
{
    /// <summary>
    /// Needs at least as many entries as tutorWindows, since both are read with currentPage.
    /// </summary>
    public string[] tutorText;
    public GameObject[] tutorWindows;
    public Text textTutor;
    int currentPage = 0;
    void Start()
    {
        currentPage = 0;
        foreach (var item in tutorWindows)
        {
            item.SetActive(false);
        }
        tutorWindows[0].SetActive(true);
        textTutor.text = tutorText[currentPage];
    }

    public void NextPage()
    {
        tutorWindows[currentPage].SetActive(false);
        currentPage++;
        if (currentPage < tutorWindows.Length)
        {
            textTutor.text = tutorText[currentPage];
            tutorWindows[currentPage].SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            FindObjectOfType<MapController>().TutorEnd();
        }
    }

    void Update()
    {

    }
}

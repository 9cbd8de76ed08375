/*
 * Credits screen: Start marks the init preference and runs ShowCredits, which takes the first
 * eight children, waits half a second, then slides them to x 0 in pairs.
 */
using UnityEngine;
using System.Collections;

public class team : MonoBehaviour {
    private void Start () {
        PlayerPrefs.SetInt("init", 1);
        StartCoroutine(ShowCredits());
    }
    
    IEnumerator ShowCredits () {
        GameObject[] text = new GameObject[8];
        for(int i = 0; i < 8; i++)
            text[i] = transform.GetChild(i).gameObject;
        yield return new WaitForSeconds(0.5f);
        
        // The extra i++ makes i take 0, 2, 4 and 6, so text[i + 1] never passes index 7; the
        // second of each pair gets 0.3 instead of 0 as its last argument.
        for(int i = 0; i < 8; i++) {
            iTweenExtensions.MoveTo(text[i], new Vector3( 0.0f, text[i].transform.position.y, text[i].transform.position.z ), 1f, 0f);
            iTweenExtensions.MoveTo(text[i + 1], new Vector3( 0.0f, text[i + 1].transform.position.y, text[i + 1].transform.position.z ), 1f, 0.3f);
            yield return new WaitForSeconds(0.7f);
            i++;
        }
    }
    
    public void BackToMenu () {
        Application.LoadLevel("main");
    }
}

/*
 * Button tied to the RATING PlayerPrefs flag. When the flag is 1, animTagrt is destroyed on
 * enable. The first click grants 500 coins through GM.BuyCoins and then sets the flag, so later
 * clicks give nothing.
 */
using UnityEngine;

public class pinxing : MonoBehaviour
{
    public GameObject animTagrt;

    void OnEnable()
    {
        int rating = PlayerPrefs.GetInt("RATING");
        if (rating == 1)
        {
            Destroy(animTagrt);
        }
    }
    public void OnClickButton()
    {
        Destroy(animTagrt);
        int rating = PlayerPrefs.GetInt("RATING");
        if (rating == 0)
        {
            GM.Instance.BuyCoins(500);
        }
        PlayerPrefs.SetInt("RATING", 1);
    }
   
}

using UnityEngine;

public class pinxing : MonoBehaviour
{
    public GameObject animTagrt;

    void OnEnable()
    {
        int a = PlayerPrefs.GetInt("RATING");
        if (a == 1)
        {
            Destroy(animTagrt);
        }
    }
    public void OnClickButton()
    {
        Destroy(animTagrt);
        int a = PlayerPrefs.GetInt("RATING");
        // The 500 coins are paid only while RATING is still 0, so later clicks pay nothing.
        if (a == 0)
        {
            GM.Instance.BuyCoins(500);
        }
        PlayerPrefs.SetInt("RATING", 1);
    }
   
}

/*
 * Shows a lap banner with the current lap count and plays a star animation chosen by a number.
 * Other scripts reach it through the static Instance that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlUpImage : MonoBehaviour
{

    public static LvlUpImage Instance;
    public Animator myani;
    public Animator starAni;
    public Text LabText;
    private static LvlUpImage LvlupInstance
    {
        get
        {
            return Instance;
        }
    }

    void Awake()
    {
        // Points Instance at this component, so a later-awakened copy would replace it.
        Instance = GetComponent<LvlUpImage>();
    }



    public void StarAni(int num)
    {

        LabText.text = "LAP " + GameManager.LabCount.ToString();
        myani.Play("LvlUpIn");


        // A value of 0 shows the banner without stars, and negative values also play no star
        // animation.
        if (num == 0)
        {
            return;

        }else if (num == 1)
        {
            starAni.Play("LabIn1");
        }else if(num ==2)
        {
            
            starAni.Play("LabIn2");
        }else if(num == 3)
        {
            starAni.Play("LabIn3");
        }else if(num >=4)
        {
            starAni.Play("LabIn4");
        }
        
  
    }

    



}

using UnityEngine;

/// <summary>
/// The duel's HUD in the Board scene: shows whose turn ("tour") it is.
/// </summary>
public class MenuPvP : MonoBehaviour
{
    public GameObject myTour;
    public GameObject opponentTour;

    public void TourOn(bool mine)
    {
        myTour.SetActive(mine);
        opponentTour.SetActive(!mine);
    }

    public void TourOff()
    {
        myTour.SetActive(false);
        opponentTour.SetActive(false);
    }
}

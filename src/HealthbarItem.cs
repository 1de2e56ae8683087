/*
 * One health bar: a filled sprite plus a name label. Init stores the maximum, sets the name and
 * shows the bar.
 */
using UnityEngine;

public class HealthbarItem : MonoBehaviour {

    public UI2DSprite spHealth;
    int MaxHealth;
    public UILabel labelName;

    bool wasInit;

    public void Init(int health,int maxHealth,string ownerName) {
        MaxHealth = maxHealth;
        labelName.text = ownerName;
        wasInit = true;
        SetHealth(health);
        gameObject.SetActive(true);
    }

    public void SetHealth(int health, int maxHealth) {
        MaxHealth = maxHealth;
        // The float cast avoids integer division. For example, 30 of 120 gives a fill of 0.25.
        spHealth.fillAmount = (float)health / maxHealth;
    }

    public void SetHealth(int health) {
        spHealth.fillAmount = (float)health / MaxHealth;
    }

    public void SetHealth(float f) {
        spHealth.fillAmount = f;
    }

    public void AddMaxHealth(int addMaxHealth) {
        // Only the stored maximum changes. The fill updates on the next SetHealth(int).
        MaxHealth += addMaxHealth;
    }

}

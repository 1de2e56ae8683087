/*
 * Shows a floating badge with one icon per damage type and the summed bonus damage. Show fills the
 * icon slots from the list, lays out one or two icons, sets the total text and places the badge
 * above a cell. Hide just deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusDmgElem : MonoBehaviour 
{
    public TextMesh textElem;
    public Sprite SpriteFire;
    public Sprite SpriteIce;
    public Sprite SpriteLighting;
    public Sprite SpritePoison;

    public GameObject[] elems;

    public void Show(List<DamageTypeInfo> damageTypes, Vector3 pos, int cellSize = 1)
    {
        // Running total of the values of entries that got a slot; entries beyond the slot count
        // are neither shown nor summed.
        int pom = 0;
        for (int i = 0; i < this.elems.Length; ++i)
        {
            if (damageTypes.Count > i)
            {
                switch (damageTypes[i].type)
                {
                    case DamageType.Fire: this.elems[i].GetComponent<SpriteRenderer>().sprite = this.SpriteFire; break;
                    case DamageType.Ice: this.elems[i].GetComponent<SpriteRenderer>().sprite = this.SpriteIce; break;
                    case DamageType.Lighting: this.elems[i].GetComponent<SpriteRenderer>().sprite = this.SpriteLighting; break;
                    case DamageType.Poison: this.elems[i].GetComponent<SpriteRenderer>().sprite = this.SpritePoison; break;
                }

                this.elems[i].SetActive(true);
                pom += damageTypes[i].value;
            }
            else this.elems[i].SetActive(false);
        }

        // Expects at least two slots. With a second icon, the pair sits 0.35 left and right of
        // centre; otherwise the first icon is centred.
        if (this.elems[1].activeSelf)
        {
            this.elems[0].transform.localPosition = new Vector3(-0.35f, 0.8f, 0.0f);
            this.elems[1].transform.localPosition = new Vector3(+0.35f, 0.8f, 0.0f);
        }
        else this.elems[0].transform.localPosition = new Vector3(0.0f, 0.8f, 0.0f);

        gameObject.SetActive(true);
        this.textElem.text = string.Empty + pom.ToString();
        
        // Lifts the badge for larger cells: a cellSize of 1 leaves pos unchanged, and a cellSize
        // of 3 raises it by one full cell width.
        transform.position = pos + (cellSize - 1) * (Vector3.up * Declarations.WIDTH_CELL * 0.5f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Supplies the shared gem sprite set, loading it from Resources when none is assigned.
 */
using UnityEngine;

public class GemSpriteManager : MonoBehaviourSingleton<GemSpriteManager> {
    public SprGemsSet sprGemSet;

    void Awake() {
        if(sprGemSet == null)
            sprGemSet = Resources.Load<SprGemsSet>("SpriteSets/Gems/SprGemsSet");
    }
}

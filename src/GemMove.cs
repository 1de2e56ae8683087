/*
 * Plays the removal animation of one gem sprite and hands the object back to FillUpManager when it
 * has faded out. One of the two Init overloads sets the sprite, resets position, rotation, scale
 * and timer, and picks the motion for the given removeType. Update then moves, scales, spins and
 * fades the sprite each frame. The state shared between Init and Update is the cached colour col,
 * the velocity force, timer and timeToFade. Update stops working once the alpha of col reaches
 * zero.
 */
using UnityEngine;

public class GemMove : MonoBehaviour{
    public SpriteRenderer Sprite;
    public Cell.TYPE Type;
    public enum RemoveCellType
    {
        None,
        Fall,      //bolitas
        Fall_Rot,   //Cofres - brillo
        Scale_Fade  //Monedas
    }

    /// <summary>
    /// Cached copy of the sprite colour. Update lowers its alpha and writes it back. Before any
    /// Init its alpha is zero, so Update does nothing.
    /// </summary>
    Color col;
    /// <summary>
    /// Velocity in units per second. Update pulls it down at 10 units per second squared.
    /// </summary>
    Vector3 force;
    Vector3 toMove = Vector3.zero;
    /// <summary>
    /// Seconds after Init before the alpha starts to drop.
    /// </summary>
    float timeToFade = 0.5f;

    float timer;
    public RemoveCellType removeType = RemoveCellType.None;

    public void Clean(){
    }

    public void Init(Sprite sprite, Vector3 basePosition, RemoveCellType removeType){  //ADMIN COMBO - Sprites que caen desde un cofre.

        Sprite.sprite = sprite;
        transform.position = basePosition;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        timer = 0;
        this.removeType = removeType;

        switch(removeType){
        case RemoveCellType.Fall:
            // Launch velocity is 5 up plus a random sideways push between -2.5 and 2.5. With
            // gravity 10 the upward speed reaches zero after 0.5 s, the same moment fading begins.
            force = Vector3.up * 5 + Vector3.right * UnityEngine.Random.Range(-2.5f, 2.5f);
            col = Sprite.color;
            // Alpha goes back to 1 so Update, which returns at zero alpha, animates again after an
            // earlier fade-out.
            col.a = 1;
            Sprite.color = col;
            timeToFade = 0.5f;
            break;
        case RemoveCellType.Fall_Rot:
            force = Vector3.up * 5 + Vector3.right * UnityEngine.Random.Range(-2.5f, 2.5f);
            col = Sprite.color;
            col.a = 1;
            Sprite.color = col;
            timeToFade = 0.5f;
            break;
        case RemoveCellType.Scale_Fade:
            col = Sprite.color;
            col.a = 1;
            Sprite.color = col;
            // Scale_Fade has no velocity and starts fading after only 0.15 s.
            timeToFade = 0.15f;
            break;
        }
    }

    //Solo cuando se patea.
    public void Init(Cell.TYPE t, Vector3 basePosition, RemoveCellType removeType){ //ADMIN COMBO - Sprites que caen simple.
        Type = t;
        // The sprite comes from the shared GemSpriteManager set, looked up by cell type.
        Sprite.sprite = MonoBehaviourSingleton<GemSpriteManager>.Instance.sprGemSet.GetSprite(Type, -1);
        transform.position = basePosition;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        timer = 0;
        this.removeType = removeType;

        switch(removeType){
        case RemoveCellType.Fall:
            force = Vector3.up * 5 + Vector3.right * UnityEngine.Random.Range(-2.5f, 2.5f);
            col = Sprite.color;
            col.a = 1;
            Sprite.color = col;
            timeToFade = 0.5f;
            break;
        case RemoveCellType.Fall_Rot:
            force = Vector3.up * 5 + Vector3.right * UnityEngine.Random.Range(-2.5f, 2.5f);
            col = Sprite.color;
            col.a = 1;
            Sprite.color = col;
            timeToFade = 0.5f;
            break;
        case RemoveCellType.Scale_Fade:
            col = Sprite.color;
            col.a = 1;
            Sprite.color = col;
            timeToFade = 0.15f;
            break;
        }
    }

    void Update(){ //Muestra los sprites que caen del combo gem (Al patear una base ejemplo TNT)

        if (col.a <= 0)
            return;

        //Para sprites que caen volando.
        if(removeType == RemoveCellType.Fall || removeType == RemoveCellType.Fall_Rot){
            // Position moves first with the current velocity, then gravity changes the velocity
            // for the next frame.
            transform.localPosition += force * Time.deltaTime;
            force += Vector3.down * 10 * Time.deltaTime;

            if(removeType == RemoveCellType.Fall_Rot){
                // Fall_Rot grows at 1 per second, capped near 1.25 (reached about 0.25 s after
                // Init), then shrinks at 1 per second from 0.5 s on.
                if(timer < 0.5f){
                    if(transform.localScale.x < 1.25f){
                        transform.localScale += Vector3.one * Time.deltaTime * 1f;
                    }
                }
                else{
                    if(transform.localScale.x > 0){
                        transform.localScale -= Vector3.one * Time.deltaTime * 1f;
                    }
                }

                // Spin speed follows the sideways velocity: force.x of 2 gives -400 degrees per
                // second, so leftward and rightward gems turn opposite ways.
                transform.Rotate(0, 0, Time.deltaTime * 200 * -force.x);
            }

            if(timer >= timeToFade){
                // At 1.25 alpha per second the sprite is clear 0.8 s after fading starts, about
                // 1.3 s after Init.
                col.a -= Time.deltaTime * 1.25f;
                Sprite.color = col;
            }
        }
        //Para el sprite que scala y hace un pop
        else if(removeType == RemoveCellType.Scale_Fade){
            // Grows 2 per second. Fading at 4 per second after 0.15 s ends 0.25 s later, at a
            // scale of about 1.8.
            transform.localScale += Vector3.one * Time.deltaTime * 2f;
            if(timer >= timeToFade){
                col.a -= Time.deltaTime * 4;
                Sprite.color = col;
            }
        }

        // The timer advances after the checks, so the first frame still sees the value that Init
        // set.
        timer += Time.deltaTime;

        // Once fully transparent the gem is returned through CleanGem. Later frames exit at the
        // alpha check above.
        if(col.a <= 0){ MonoBehaviourSingleton<FillUpManager>.Instance.CleanGem(this); } // Rebotamos el lugar del gem.
    }
}

/*
 * Lets the player drag a pin around the board and decides, when the drag ends, what the drop does.
 * Dropping it on an identical loose pin fuses the two, dropping it on certain pins runs a
 * chance-based reagent roll or a fixed pairing, dropping it on a free booster attaches it, and
 * dropping it on a formation slot places it. While the pin is dragged, the collision callbacks
 * fill colList, fList, col and hitBoster. OnEndDrag reads that state once, in the order pin
 * contacts, booster, slot, nothing, and then clears it. Placement always runs ColocarSeleccion
 * then Colocar, which reparents the pin, records it in the owned list and in the formation's ID
 * string, and refreshes stats. Awake fetches every shared service from the "Scripts" object, so
 * Start and all handlers rely on it having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One instance sits on each pin object next to its PinInformation and, for attacking pins, a
/// BallAttack component.
/// </summary>
public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    private Main main;
    private SpawnBalls spawn;
    private StaticDataBase sdb;
    private Levels l;
    private FormationsLogic fLogic;
    private Utilities u;
    private DPSmaths dps;
    private CollecionLogic cLogic;
    private BigNumbers bn;
    private Season season;
    private ButtonsFunctions but;
    private SaveLoad sl;
    private AchievementManager ach;
    private TowerLogic tow;
    private TutorialManager tut;

    private bool golpeado;
    private bool hitBoster;
    /// <summary>
    /// Set by the end-of-drag overlap test: true when the pin still overlaps an object named "bc",
    /// otherwise the pin is snapped back.
    /// </summary>
    private bool enTablero;
    private int hitType = 99999;

    /// <summary>
    /// True once the pin is attached to a booster; when it is false at the end of a drag, BOOST_ID
    /// is reset to 0.
    /// </summary>
    public bool conectado;
    [HideInInspector]
    public bool moviendo;
    /// <summary>
    /// Passed to main.ToggleTutorial by pin 94's button; false while that pin is being dragged and
    /// restored at drag end.
    /// </summary>
    public bool isClickable = true;

    private PinInformation info;
    /// <summary>
    /// The last pin or booster touched during the drag; the booster branch snaps the pin to its
    /// position.
    /// </summary>
    private GameObject col;
    private GameObject golpeadoGO; 
    /// <summary>
    /// Position captured at drag start and used for every snap-back.
    /// </summary>
    private Vector3 posicionInicial;
    /// <summary>
    /// Loose pins currently touched, added on collision enter and removed on exit.
    /// </summary>
    private List<GameObject> colList = new List<GameObject>();
    /// <summary>
    /// Formation slots currently touched, under the same add-on-enter, remove-on-exit rule.
    /// </summary>
    private List<GameObject> fList = new List<GameObject>();

    private GameObject fCol;

    /// <summary>
    /// Slot type and slot INDEX picked in the slot branch of OnEndDrag, then handed to
    /// ColocarSeleccion.
    /// </summary>
    private int colocarTy;
    private int colocarIndex;
    private bool tocaMuro;

    /// <summary>
    /// Tooltip text rebuilt from empty on each UpdateInfoText call.
    /// </summary>
    private string tempTTstring = "";

    void Awake()
    {
        sl = GameObject.Find("Scripts").GetComponent<SaveLoad>();
        main = GameObject.Find("Scripts").GetComponent<Main>();
        spawn = GameObject.Find("Scripts").GetComponent<SpawnBalls>();
        sdb = GameObject.Find("Scripts").GetComponent<StaticDataBase>();
        l = GameObject.Find("Scripts").GetComponent<Levels>();
        fLogic = GameObject.Find("Scripts").GetComponent<FormationsLogic>();
        u = GameObject.Find("Scripts").GetComponent<Utilities>();
        dps = GameObject.Find("Scripts").GetComponent<DPSmaths>();
        cLogic = GameObject.Find("Scripts").GetComponent<CollecionLogic>();
        bn = GameObject.Find("Scripts").GetComponent<BigNumbers>();
        season = GameObject.Find("Scripts").GetComponent<Season>();
        but = GameObject.Find("Scripts").GetComponent<ButtonsFunctions>();
        ach = GameObject.Find("Scripts").GetComponent<AchievementManager>();
        tow = GameObject.Find("Scripts").GetComponent<TowerLogic>();
        tut = GameObject.Find("Scripts").GetComponent<TutorialManager>();
        // PinInformation lives on this same object; every handler reads it without a null check.
        info = this.GetComponent<PinInformation>();
    }

    void Start()
    {
        // The Quitar button takes the pin back out of the formation through fLogic.
        transform.Find("Quitar/Img").GetComponent<Button>().onClick.AddListener(() => fLogic.SacarPin(this.gameObject, info));

        // Each Tipos button sends the pin to the first free slot of one type (targetPos 99 means
        // "by type"). An attacker's buttons cover its own colour, clarity and speed values plus
        // type 11, while a support pin gets a single button for type 10.
        if (!info.IS_SUP)
        {
            // A COLOR of 99 gets six buttons, for types 0 to 4 and 11, matching the rule in
            // OnEndDrag that lets such pins into any slot of type 0 to 4.
            if (info.COLOR != 99)
            {
                transform.Find("Tipos/t1").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(info.COLOR, 99));
                transform.Find("Tipos/t2").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(info.CLARIDAD, 99));
                transform.Find("Tipos/t3").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(info.VELOCIDAD, 99));
                transform.Find("Tipos/t4").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(11, 99));
            }
            else
            {
                transform.Find("Tipos/t1").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(0, 99));
                transform.Find("Tipos/t2").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(1, 99));
                transform.Find("Tipos/t3").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(2, 99));
                transform.Find("Tipos/t4").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(3, 99));
                transform.Find("Tipos/t5").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(4, 99));
                transform.Find("Tipos/t6").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(11, 99));
            }
            
            
        } else
        {
            transform.Find("Tipos/t1").GetComponent<Button>().onClick.AddListener(() => ColocarSeleccion(10, 99));
        }

        // Only pin 94 uses its own Button, and the click forwards the current isClickable value.
        if (this.info.PIN_ID == 94)
        {
            this.GetComponent<Button>().onClick.AddListener(() => main.ToggleTutorial(isClickable));
        }

    }

    /// <summary>
    /// Two modes. With targetPos 99 it walks the formation's slots and places the pin in the first
    /// unused slot whose TYPE equals i, then stops. With any other targetPos it calls Colocar for
    /// each slot whose INDEX equals targetPos, without checking USADO or stopping. If no slot
    /// matches, the pin is only activated. Example: ColocarSeleccion(11, 99) takes the first free
    /// type-11 slot.
    /// </summary>
    public void ColocarSeleccion(int i, int targetPos)
    {
        // An inactive pin is switched on before placement, so a placement that finds no slot still
        // leaves it active.
        if (!this.gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        foreach (Transform child in fLogic.pinsFormationContainer.transform)
        {
            if (targetPos == 99)
            {
                if (!child.GetComponent<EmptyPinFormation>().USADO && child.GetComponent<EmptyPinFormation>().TYPE == i)
                {
                    this.Colocar(child);
                    break;
                }
            }
            else
            {
                if (child.GetComponent<EmptyPinFormation>().INDEX == targetPos)
                {
                    this.Colocar(child);
                }
            }        
        }
    }

    /// <summary>
    /// Puts the pin into slot t. The collider is turned off first so the placed pin stops taking
    /// part in drag contacts.
    /// </summary>
    public void Colocar(Transform t)
    {
        this.transform.GetComponent<CircleCollider2D>().enabled = false;

        // Attackers with HP above 0 go under the active container. Those at 0 or below go under
        // the dead container with their skull shown at full scale.
        if (info.IS_DMGER)
        {
            if (info.PIN_HP > 0)
            {
                this.transform.SetParent(spawn.activeBolasContainer.transform);
            }
            else
            {
                this.transform.SetParent(spawn.deadBolasContainer.transform);
                this.transform.Find("Calavera").gameObject.transform.localScale = Vector3.one;
            }
        }
        else if(info.IS_SUP)
        {
            // A support pin is parented under the support container, and then every non-support
            // pin, alive or dead, has its stats recalculated.
            this.transform.SetParent(spawn.supBolasContainer.transform);

            foreach (Transform child in spawn.activeBolasContainer.transform)
            {
                PinInformation childInfo = child.GetComponent<PinInformation>();
                if (!childInfo.IS_SUP)
                {
                    spawn.CalcularPinStats(childInfo);
                }
            }

            foreach (Transform child in spawn.deadBolasContainer.transform)
            {
                PinInformation childInfo = child.GetComponent<PinInformation>();
                if (!childInfo.IS_SUP)
                {
                    spawn.CalcularPinStats(childInfo);
                }
            }

        }


        // MIX_POS stores the slot's INDEX, which UpdateInfoText later uses to look up the slot
        // type.
        info.IS_IN_FORMATION = true;
        info.MIX_POS = t.GetComponent<EmptyPinFormation>().INDEX;

        spawn.UpdatePinsStats();
        // The slot records the pin ID and is marked used, and its image is made fully transparent
        // (alpha 0) so only the pin shows.
        t.GetComponent<EmptyPinFormation>().MIX_ID = info.PIN_ID;
        t.GetComponent<EmptyPinFormation>().USADO = true;
        t.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

        //save changes on owned pins
        foreach (var p in main.OwnedPinsList)
        {
            // Only the first owned entry with this ID that is not yet in a formation is marked.
            // Two copies of one pin therefore claim two different entries.
            if (p.ID == info.PIN_ID)
            {
                if (!p.inFormation)
                {
                    p.inFormation = true;
                    p.formIndex = info.MIX_POS;
                    break;
                }
            }
        }


        // LISTA is a space-separated list of pin IDs, indexed by the slot's sibling position, not
        // by its INDEX. Example: "0 0 0", sibling 1, pin 57 gives "0 57 0". The sibling index must
        // be below the token count. The string is rebuilt with a trailing space, which is then cut
        // off.
        string[] lista = sdb.OwnedFormationsList[fLogic.formationID].LISTA.Split(' ');
        int siblingIndex = t.transform.GetSiblingIndex();
        lista[siblingIndex] = info.PIN_ID.ToString();

        string listaResult = "";
        for (int i = 0; i < lista.Length; i++)
        {
            listaResult = listaResult + lista[i] + " ";
        }
        listaResult = listaResult.Substring(0, listaResult.Length - 1);
        sdb.OwnedFormationsList[fLogic.formationID].LISTA = listaResult;

        //se ejecuta esta funcion porq se debe verificar si es un elemento ofensivo para calcular sus stats basados en sup. Y si es un sup, tmb es necesario recalcular
        //porq debe alterar los stats de los lmentos ofensivos colocados en formacion            

        if (!info.IS_SUP)
        {
            // Only non-support pins get their formation check and pin options refreshed here.
            transform.GetComponent<BallAttack>().CheckIsInFormation();
            spawn.PinsOption(this.gameObject);
        }        

        // Turns on the layout components so the pin and its child panels lay out inside the slot.
        // Tipos is then hidden, because slot-type buttons apply only to loose pins.
        transform.GetComponent<VerticalLayoutGroup>().enabled = true;
        transform.Find("Fondo").GetComponent<LayoutElement>().enabled = true;

        transform.Find("Tipos").GetComponent<LayoutElement>().enabled = true;
        transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = true;

        transform.Find("Quitar").GetComponent<LayoutElement>().enabled = true;
        transform.Find("Quitar").GetComponent<VerticalLayoutGroup>().enabled = true;

        transform.Find("Tipos").gameObject.SetActive(false);

        // Snaps to the slot in world space; the parent was changed earlier, so this sets the final
        // on-screen spot.
        this.transform.position = t.transform.position;

        if (info.IS_DMGER)
        {
            transform.GetComponent<BallAttack>().UpdateHPbar();
        }

        fLogic.UpdateFormText();
        // Formation changes alter damage output, so the text and the CPS value are refreshed after
        // every placement.
        this.dps.ResetCPS();

        // A pending tutorial step 5 is completed by any placement and moves the tutorial on.
        if (this.tut.tutorial5step)
        {
            tut.tutorial5step = false;
            tut.NextTutorial();
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Fresh lists and a cleared booster flag, so that contacts left over from an earlier drag
        // cannot trigger a merge, placement or booster attach.
        colList = new List<GameObject>();
        fList = new List<GameObject>();
        hitBoster = false;
        colocarTy = 0;
        colocarIndex = 0;

        // Captured for every drag, including formation pins, so the snap-backs in OnDrag and
        // OnEndDrag have a target.
        posicionInicial = this.transform.position;
        if (!info.IS_IN_FORMATION)
        {
            // Loose pins move to the dragging container and become its last sibling, so they draw
            // above everything else there.
            this.gameObject.transform.SetParent(spawn.arrastrandoContainer.transform);
            this.transform.SetAsLastSibling();
            this.moviendo = true;
            if (this.info.PIN_ID == 94)//ring de teoria, si lo usa dsps del tutorial, se bloquea su uso en ese turno
            {
                this.isClickable = false;
            }
        }
        else
        {
            // Pins in a formation do not move; moviendo stays unchanged, so OnDrag cancels the
            // drag unless moviendo is already true.
            this.transform.position = posicionInicial;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!info.IS_IN_FORMATION)
        {
            // The collider is on only while a loose pin is dragged, which is when
            // OnCollisionEnter2D can fill the contact lists.
            this.gameObject.GetComponent<CircleCollider2D>().enabled = true;
            // The pin follows the pointer's screen position directly.
            this.transform.position = Input.mousePosition;
        }

        if (!moviendo)
        {
            // Clearing pointerDrag ends the drag in the event system, and the pin returns to its
            // start position without a booster link.
            eventData.pointerDrag = null;
            this.transform.position = this.posicionInicial;
            this.conectado = false;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!info.IS_IN_FORMATION)
        {
            // A loose pin goes back under the main container before the drop is resolved.
            this.gameObject.transform.SetParent(spawn.container.transform);
        }

        if(!info.IS_IN_FORMATION)
        { 
            // Pin contacts count only when no slot is touched as well; if a slot is also touched,
            // the slot branch below handles the drop.
            if (colList.Count > 0 && this.fList.Count == 0)//si se juntan dos pins y no esta en formacion
            {
                foreach (var c in colList)
                {
                    // i is the touched pin's ID, and info is the dragged pin. Each branch checks
                    // the pair in that order.
                    int i = c.GetComponent<PinInformation>().PIN_ID;

                    if (i == info.PIN_ID && info.RESULTADO > 0)
                    {//si toca otro pin igual, se mezcla
                        // Pin 140 cannot fuse until that achievement is unlocked. Returning here
                        // also skips the end-of-drag reset below, so the lists, BOOST_ID and pin
                        // 94's isClickable keep their values from this drag.
                        if (info.PIN_ID == 140 && ach.achievements["TACTICAL COMMANDER IV"].Unlocked == false)
                        {
                            return;
                        }
                        sdb.NewPins[info.PIN_ID].AM -= 2;//descuenta del diccionario de colecccion los pins que se fusionaran para hacer el proximo pin

                        // The dragged pin's booster is freed, since the pin is about to be
                        // destroyed.
                        l.bosterList[info.BOOST_ID] = false;

                        //si el pin de fusion es del set particula y la probabilidad se dispara, lanza mejor pin
                        main.OwnedList.Remove(c);
                        main.OwnedList.Remove(this.gameObject);

                        // One fusion raises the total counter and both PRES_FUSE counters by one
                        // each.
                        main.GameDataList[0].TOTAL_FUSE++;
                        main.GameDataList[0].PRES_FUSE += 1;
                        main.GameDataList[0].PRES_FUSE1 += 1;

                        // A critical fusion needs the CRIT flag, a Particles Set pin, season 18
                        // active and a tier no higher than maxCritTier. Then a roll from 0 to 100
                        // at or under highTierChance spawns the ID after RESULTADO, with the crit
                        // effect if effects are shown. Example: highTierChance 10 and a roll of
                        // 7.3 spawns RESULTADO + 1.
                        if(main.GameDataList[0].CRIT && info.SET_NAME == "Particles Set" && season.GetSeason(18) && sdb.PinsList[info.PIN_ID].TIER <= season.maxCritTier)
                        {
                            if (Random.Range(0f, 100f) <= season.highTierChance)
                            {
                                spawn.SpawnBall(info.RESULTADO + 1, 0, false, false, false, false, 0, true);

                                if (main.GameDataList[0].SHOW_FX)
                                {
                                    GameObject spn = Instantiate(spawn.spnCrit, spawn.effectsContainer.transform);
                                    spn.transform.position = this.transform.position;
                                }
                            }
                            else
                            {
                                spawn.SpawnBall(info.RESULTADO, 0, false, false, false, false, 0, true);
                            }
                        }
                        else 
                        {
                            if(info.PIN_ID == 235)
                            {
                                // The integer Random.Range excludes its upper bound, so ran is 1
                                // or 2 and each result has an even chance.
                                int ran = Random.Range(1, 3);
                                if (ran == 1)
                                {
                                    spawn.SpawnBall(179, 0, false, false, false, false, 0, true);
                                }
                                else if (ran == 2)
                                {
                                    spawn.SpawnBall(189, 0, false, false, false, false, 0, true);
                                }

                            }
                            else if (new int[] { 188, 198, 24 }.Contains(info.PIN_ID))
                            {
                                // The roll picks one of nine fixed result IDs; a value outside 1
                                // to 9 matches no case and spawns nothing.
                                int ranInt = tow.GetRandomInt("alchemy", 1, 9);
                                switch (ranInt)
                                {
                                    case 1:
                                        spawn.SpawnBall(25, 0, false, false, false, false, 0, true);
                                        break;
                                    case 2:
                                        spawn.SpawnBall(27, 0, false, false, false, false, 0, true);
                                        break;
                                    case 3:
                                        spawn.SpawnBall(33, 0, false, false, false, false, 0, true);
                                        break;
                                    case 4:
                                        spawn.SpawnBall(40, 0, false, false, false, false, 0, true);
                                        break;
                                    case 5:
                                        spawn.SpawnBall(47, 0, false, false, false, false, 0, true);
                                        break;
                                    case 6:
                                        spawn.SpawnBall(166, 0, false, false, false, false, 0, true);
                                        break;
                                    case 7:
                                        spawn.SpawnBall(57, 0, false, false, false, false, 0, true);
                                        break;
                                    case 8:
                                        spawn.SpawnBall(228, 0, false, false, false, false, 0, true);
                                        break;
                                    case 9:
                                        spawn.SpawnBall(236, 0, false, false, false, false, 0, true);
                                        break;
                                }
                            }
                            else
                            {
                                spawn.SpawnBall(info.RESULTADO, 0, false, false, false, false, 0, true);
                            }
                            //spawnea el siguiente pin que resivira hp y stats
                        }

                        // MIXED grows by two because both pins are consumed.
                        sdb.OwnedPinsStatsList[info.PIN_ID].MIXED += 2;
                        spawn.GetPinsOcupados();

                        //despawnea ambos pints mezclados
                        this.moviendo = false;
                        colList.Remove(c);
                        Destroy(c);
                        Destroy(this.gameObject);

                        if (tut.tutorial13step)
                        {
                            tut.tutorial13step = false;
                            tut.NextTutorial();
                        }

                        // Only one fusion happens per drop, even if several identical pins were
                        // touched.
                        break;
                    }
                    else if (new int[] { 129, 130, 131, 132, 133, 134, 234, 235 }.Contains(i) && new int[] { 199, 200, 201, 202, 203, 204, 205, 206, 207, 208 }.Contains(info.PIN_ID))
                    {
                        this.ExecuteAlchemy(i, c, 179, 189, false, 0);
                        break;
                    }
                    else if (new int[] { 157 }.Contains(i) && new int[] { 199, 200, 201, 202, 203, 204, 205, 206, 207, 208 }.Contains(info.PIN_ID))
                    {
                        this.ExecuteAlchemy(i, c, 209, 209, true, 10);
                        break;
                    }
                    else if (new int[] { 210, 211, 212, 213, 214, 215 }.Contains(i) && new int[] { 210, 211, 212, 213, 214, 215 }.Contains(info.PIN_ID))
                    {

                        this.ExecuteFuse(i, c);
                        break;
                    }
                    else
                    {
                        // A touched pin that fits no rule does not stop the drop. The pin stays
                        // where dropped if it still overlaps an object named "bc", otherwise it
                        // snaps back. The count must exceed 1 because the pin's own collider is
                        // among the results.
                        CircleCollider2D collider = this.gameObject.GetComponent<CircleCollider2D>();
                        Collider2D[] realCol = Physics2D.OverlapAreaAll(collider.bounds.min, collider.bounds.max);
                        this.enTablero = false;

                        if (realCol.Length > 1)
                        {
                            foreach (Collider2D c2d in realCol)
                            {
                                if (c2d.name == "bc")
                                {
                                    this.enTablero = true;
                                    break;
                                }
                            }
                        }

                        if (!this.enTablero)
                        {
                            this.transform.position = this.posicionInicial;
                        }
                    }
                }
            } 
            else if (this.hitBoster)
            {
                // Booster attach: the pin snaps onto the booster, the booster is marked taken in
                // bosterList, and the collider is turned off so no further contacts are recorded.
                hitBoster = false;

                conectado = true;
                this.gameObject.transform.position = col.gameObject.transform.position;
                l.bosterList[info.BOOST_ID] = true;

                this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

                //save changes on collecion list
                int ownedListCount = main.OwnedPinsList.Count;
                // The link is saved on the first owned entry with this ID that is not already
                // linked, so each copy keeps its own booster.
                for (int i = 0; i < ownedListCount; i++)
                {
                    if (main.OwnedPinsList[i].ID == info.PIN_ID)
                    {
                        if (main.OwnedPinsList[i].con == false)
                        {
                            main.OwnedPinsList[i].bosterID = info.BOOST_ID;
                            main.OwnedPinsList[i].con = conectado;
                            break;
                        }
                    }
                } 
            }
            else if(fList.Count > 0)//si el pin no esta en la formacion, pero si encima de un slot dentro de la formacion
            { 
                // Only the first touched slot is judged, because every path in the loop breaks.
                foreach (var f in fList)
                {
                    if (info.IS_PASSIVE)
                    {
                        break;//los pasivos no se pueden colocar en la formacion
                    }

                    EmptyPinFormation fp = f.transform.GetComponent<EmptyPinFormation>();

                    // Slot rules: types 0 to 9 take attackers whose COLOR, CLARIDAD or VELOCIDAD
                    // equals the type, or any attacker with COLOR 99 for types 0 to 4; type 10
                    // takes supports; type 11 takes any attacker. Example: COLOR 2, CLARIDAD 5,
                    // VELOCIDAD 8 fits slot type 5 but not type 3.
                    if (fp.USADO == false)
                    {
                        int t = fp.TYPE;
                        bool valid = true;
                        if (t <= 9 && info.IS_DMGER)
                        {
                            if (info.COLOR == t || info.CLARIDAD == t || info.VELOCIDAD == t || (info.COLOR == 99 && t <= 4))
                            {
                                colocarTy = t;
                                colocarIndex = fp.INDEX;
                            }
                            else
                            {
                                valid = false;
                            }
                        }
                        else if (t == 10 && info.IS_SUP)
                        {
                            colocarTy = t;
                            colocarIndex = fp.INDEX;
                        }
                        else if (t == 11 && info.IS_DMGER)
                        {
                            colocarTy = t;
                            colocarIndex = fp.INDEX;
                        }
                        else
                        {
                            valid = false;
                        }

                        if (valid)
                        {
                            // Placing by INDEX rather than by type puts the pin in the exact slot
                            // it was dropped on.
                            this.ColocarSeleccion(colocarTy, colocarIndex);
                            break;
                        }
                        else
                        {
                            // A slot that does not fit the pin, or one already used, sends the pin
                            // back to where the drag started.
                            this.transform.position = this.posicionInicial;
                            break;
                        }
                    }
                    else
                    {
                        this.transform.position = this.posicionInicial;
                        break;
                    }
                }
            }
            else//si el pin no colisiona con nada, vuelve a su psocion original
            {
                // With no contacts at all, the pin is unlinked from any booster and then kept or
                // snapped back by the same "bc" overlap test used for unmatched pin contacts.
                this.moviendo = false;

                this.conectado = false;
                // The booster this piece occupied is freed before BOOST_ID is reset.
                l.bosterList[info.BOOST_ID] = false;
                info.BOOST_ID = 0;                
                CircleCollider2D collider = this.gameObject.GetComponent<CircleCollider2D>();
                Collider2D[] realCol = Physics2D.OverlapAreaAll(collider.bounds.min, collider.bounds.max);
                this.enTablero = false;

                if (realCol.Length > 1)
                {
                    foreach (Collider2D c in realCol)
                    {
                        if (c.name == "bc")
                        {
                            this.enTablero = true;
                            break;
                        }
                    }
                }

                if (!this.enTablero)
                {
                    this.transform.position = this.posicionInicial;
                }
            }
        }
        else
        {
            // A pin in a formation always ends where it began.
            this.transform.position = posicionInicial;
        }  

        if(this.info.PIN_ID == 94)//ring de teoria, si lo usa dsps del tutorial, se bloquea su uso en ese turno
        {
            this.isClickable = true;
        }

        // Cleared after every completed drop, so a later drag starts clean even if OnBeginDrag is
        // not reached first.
        colList = new List<GameObject>();
        fList = new List<GameObject>();

        // A booster touched during the drag but not attached to, for example because a fusion took
        // priority, is forgotten here.
        if(conectado == false)
        {
            info.BOOST_ID = 0;
        }
    }

    /// <summary>
    /// Rolls a reagent between the dragged pin and the touched pin go. The chance is the floor of
    /// the dragged pin's PIN_VALUE plus three times go's TIER, or PIN_VALUE plus srValue when
    /// specialReactivity is set. Example: PIN_VALUE 40 and tier 5 give 55. Success spawns result1
    /// or result2. On failure, a second roll against the dragged pin's CD decides whether go is
    /// also lost. The dragged pin is consumed in every case.
    /// </summary>
    void ExecuteAlchemy(int colID, GameObject go, int result1, int result2, bool specialReactivity, float srValue)
    {
        float chance = Mathf.Floor((float)sdb.PinsList[info.PIN_ID].PIN_VALUE + (sdb.PinsList[colID].TIER * 3));

        if (specialReactivity)
        {
            chance = Mathf.Floor((float)sdb.PinsList[info.PIN_ID].PIN_VALUE + srValue);
        }

        float r = main.GetRandomSeed(1);
        bool success = false;
        bool atomicFailure = false;

        // Success is a roll at or below the chance, so a larger chance succeeds more often.
        if (r <= chance)
        {           
            success = true;
            main.ShowNotification("You have applied the reagent successfully!", true, false);
            main.didAlchemy = true;
            // Success also sets the achievement named alch1 through Steamworks.
            Steamworks.SteamUserStats.SetAchievement("alch1");
        }
        else
        {
            main.ShowNotification("You have failed while applying the reagent", false, false);

            // The atomic-failure chance is the dragged pin's CD value, compared with a second roll
            // from main.GetRandomSeed.
            float chance2 = (float)sdb.PinsList[info.PIN_ID].CD;
            float r2 = main.GetRandomSeed(2);
            if (r2 <= chance2)
            {
                atomicFailure = true;
                main.ShowNotification("Atomic failure! Target Pin lost", false, false);
            }
        }

        this.moviendo = false;

        if (success)
        {   
            // Each result has its own branch; result1 and result2 may be equal, as with 209.
            int i = main.GetRandomInt(1, 2);

            if (i == 1)
            {
                spawn.SpawnBall(result1, 0, false, false, false, false, 0, true);
            }
            else if (i == 2)
            {
                spawn.SpawnBall(result2, 0, false, false, false, false, 0, true);
            }

            if (main.GameDataList[0].SHOW_FX)
            {
                GameObject spn = Instantiate(spawn.spnCrit, spawn.effectsContainer.transform);
                spn.transform.position = this.transform.position;
            }

            // On success go is removed from the owned list, its collection count drops by one, and
            // it is destroyed.
            main.OwnedList.Remove(go);
            sdb.NewPins[colID].AM -= 1;

            colList.Remove(go);
            Destroy(go);

        }
        else if (atomicFailure)
        {
            // An atomic failure consumes go as success does, but nothing is spawned.
            main.OwnedList.Remove(go);
            sdb.NewPins[colID].AM -= 1;

            colList.Remove(go);
            Destroy(go);
        }

        // Reached on success, plain failure and atomic failure alike, so the dragged pin is always
        // spent.
        main.OwnedList.Remove(this.gameObject);
        sdb.NewPins[info.PIN_ID].AM -= 1;

        spawn.GetPinsOcupados();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Combines two pins into a fixed result: 210 with 211 gives 214, 212 with 213 gives 215, and
    /// 214 with 215 gives 216, in either order. Any other pair leaves both pins and spawns nothing,
    /// but moviendo is still cleared.
    /// </summary>
    void ExecuteFuse(int colID, GameObject go)
    {
        this.moviendo = false;

        bool verify = false;
        int res = 0;

        if ((colID == 210 && info.PIN_ID == 211) || (colID == 211 && info.PIN_ID == 210))
        {
            verify = true;
            res = 214;
        }
        else if ((colID == 212 && info.PIN_ID == 213) || (colID == 213 && info.PIN_ID == 212))
        {
            verify = true;
            res = 215;
        }
        else if ((colID == 214 && info.PIN_ID == 215) || (colID == 215 && info.PIN_ID == 214))
        {
            verify = true;
            res = 216;
        }

        if (verify)
        {
            spawn.SpawnBall(res, 0, false, false, false, false, 0, true);

            if (main.GameDataList[0].SHOW_FX)
            {
                GameObject spn = Instantiate(spawn.spnCrit, spawn.effectsContainer.transform);
                spn.transform.position = this.transform.position;
            }

            // Producing 216 also runs the progress unlock check and shows a notification.
            if (res == 216)
            {
                l.CheckProgressUnlocks(false);
                main.ShowNotification("You found something!", true, false);

            }

            // Both inputs leave the owned list and drop their collection count by one before they
            // are destroyed.
            main.OwnedList.Remove(go);
            sdb.NewPins[colID].AM -= 1;

            colList.Remove(go);
            Destroy(go);

            main.OwnedList.Remove(this.gameObject);
            sdb.NewPins[info.PIN_ID].AM -= 1;

            spawn.GetPinsOcupados();
            Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collide)
    {
        // Contacts are recorded only while a loose pin is being dragged, so idle pins touching
        // each other change nothing.
        if (moviendo && !info.IS_IN_FORMATION)
        {
            PinInformation c = collide.gameObject.GetComponent<PinInformation>();
            // Only loose pins tagged "Bola1" count as merge partners; pins placed in a formation
            // are ignored.
            if (collide.gameObject.tag == "Bola1" && !c.IS_IN_FORMATION)
            {
                col = collide.gameObject;
                colList.Add(col);
            }
            else if (collide.gameObject.tag == "Boster")
            {
                // Booster objects must be named with an integer ID, or int.Parse throws. ID 0 and
                // boosters already taken are ignored. Leaving a booster does not clear hitBoster
                // or BOOST_ID; only the drop handling and OnBeginDrag reset them.
                int id = int.Parse(collide.gameObject.name);
                if (id > 0)
                {
                    if (!l.bosterList[id])
                    {
                        col = collide.gameObject;
                        hitBoster = true;
                        info.BOOST_ID = int.Parse(col.name);
                    }
                }
            }
            else if (collide.gameObject.tag == "EmptyPin")
            {
                // Passive pins never collect slots, which matches the passive check in the slot
                // branch.
                if (!info.IS_PASSIVE)
                {
                    fCol = collide.gameObject;
                    fList.Add(fCol);
                }
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (!info.IS_IN_FORMATION)
        {
            // Pins and slots carry different tags, so an object sits in at most one list and one
            // removal is enough.
            if (colList.Contains(other.gameObject))
            {
                colList.Remove(other.gameObject);
            }
            else if (fList.Contains(other.gameObject))
            {
                fList.Remove(other.gameObject);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering shows the slot-type buttons for a loose pin and the remove button for a placed
        // pin.
        if (!info.IS_IN_FORMATION)
        {
            transform.Find("Tipos").gameObject.SetActive(true);
            transform.Find("Tipos").GetComponent<LayoutElement>().enabled = true;
            transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = true;

        }
        else
        {
            transform.Find("Quitar").gameObject.SetActive(true);
        }

        // The tooltip is built only when tooltips are turned on.
        if (main.GameDataList[0].SHOW_TOOLTIPS)
        {
            this.UpdateInfoText();
        }
    }

    /// <summary>
    /// Builds the hover tooltip and sends it to main. For a placed pin it first adds the slot type,
    /// read from the formation's space-separated IMAGELIST at MIX_POS. Types 0 to 11 map to a
    /// coloured label, and any other value adds no label.
    /// </summary>
    void UpdateInfoText()
    {
        tempTTstring = "";

        if (info.IS_IN_FORMATION)
        {
            int f = info.MIX_POS;
            switch (int.Parse(sdb.FormationsList[fLogic.formationID].IMAGELIST.Split(' ')[f]))
            {
                case 0:
                    tempTTstring += "[Linked to <color=" + "#FF8484>RED" + "</color>]";
                    break;
                case 1:
                    tempTTstring += "[Linked to <color=" + "#02EEFF>BLUE" + "</color>]";
                    break;
                case 2:
                    tempTTstring += "[Linked to <color=" + "green>GREEN" + "</color>]";
                    break;
                case 3:
                    tempTTstring += "[Linked to <color=" + "#D35BFF>PURPLE" + "</color>]";
                    break;
                case 4:
                    tempTTstring += "[Linked to <color=" + "#E5FF7E>YELLOW" + "</color>]";
                    break;
                case 5:
                    tempTTstring += "[Linked to <color=" + "white>LIGHT" + "</color>]";
                    break;
                case 6:
                    tempTTstring += "[Linked to <color=" + "black>DARK" + "</color>]";
                    break;
                case 7:
                    tempTTstring += "[Linked to <color=" + "#4D4D4D>FAST" + "</color>]";
                    break;
                case 8:
                    tempTTstring += "[Linked to <color=" + "#4D4D4D>NORMAL" + "</color>]";
                    break;
                case 9:
                    tempTTstring += "[Linked to <color=" + "#969696>SLOW" + "</color>]";
                    break;
                case 10:
                    tempTTstring += "[Linked to <color=" + "pink>SUPPORT" + "</color>]";
                    break;
                case 11:
                    tempTTstring += "[Linked to <color=" + "#FF8484>F</color><color=#02EEFF>R</color><color=#D35BFF>E</color><color=#E5FF7E>E</color>]";
                    break;
            }
            tempTTstring += "\n";
        }

        // Attacker tooltip: level, name, tier and set, optional INFO text, then two monospaced
        // rows for damage and HP and for cooldown and damage per second. Example: damage 120 and a
        // 1.5 s cooldown show 80/s.
        if (info.IS_DMGER)
        {
            double dmg = info.PIN_DAMAGE_TOTAL;
            double hp = info.PIN_HP_MAX;
            tempTTstring += "Lv." + cLogic.GetPinLevelInt(info.PIN_ID) + " " + sdb.PinsList[info.PIN_ID].NAME + "\n" + "<color=#94EC9F>T" + sdb.PinsList[info.PIN_ID].TIER.ToString() + " " + sdb.PinsList[info.PIN_ID].SET + "</color>" + "\n\n";

            if(sdb.PinsList[info.PIN_ID].INFO != "")
            {
                tempTTstring += "<size=12px>" + sdb.PinsList[info.PIN_ID].INFO + "</size>" + "\n";
            }

            tempTTstring += "<mspace=0.6em>";
            // The alignment widths pad each cell to the left, so the two rows line up under
            // mspace.
            tempTTstring += string.Format("{0,-2}{1,-8}{2,-1}{3,-2}{4,-8}", "\n<sprite index=0> ", bn.Double2dec(dmg), "", "<sprite index=3> ", (bn.DoubleNoDec(hp) + " HP"));
            // The cooldown uses the invariant culture, so the decimal separator is always a dot.
            tempTTstring += string.Format("{0,-2}{1,-8}{2,-1}{3,-2}{4,-8}", "\n<sprite index=1> ", info.PIN_CD.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "s", "", "<sprite index=2> ", (bn.Double2dec(dmg/info.PIN_CD) + "/s"));
            tempTTstring += "</mspace>";

            tempTTstring += "\n\n" + "<align=right>" + "<i>" + "<size=12px>" + "- " + sdb.PinsList[info.PIN_ID].FRASE;
        }
        else if (info.IS_SUP)
        {
            // Support and passive tooltips are set with = rather than +=, so any slot-type line
            // built above is dropped.
            tempTTstring = sdb.PinsList[info.PIN_ID].NAME + "\n" + "<color=#94EC9F>T" + sdb.PinsList[info.PIN_ID].TIER.ToString() + " " + sdb.PinsList[info.PIN_ID].SET + "</color>" + "\n\n" + "<size=12px>" + sdb.PinsList[info.PIN_ID].INFO + "\n\n" + "<align=right>" + "<i>" + "-" + sdb.PinsList[info.PIN_ID].FRASE;
        }
        else if (info.IS_PASSIVE)
        {
            tempTTstring = sdb.PinsList[info.PIN_ID].NAME + "\n" + "<color=#94EC9F>T" + sdb.PinsList[info.PIN_ID].TIER.ToString() + " " + sdb.PinsList[info.PIN_ID].SET + "</color>" + "\n\n" + "<size=12px>" + sdb.PinsList[info.PIN_ID].INFO + "\n\n" + "<align=right>" + "<i>" + "-" + sdb.PinsList[info.PIN_ID].FRASE;
        }

        // Called on every hover, so the tooltip shows the pin's current stats.
        main.UpdateStaticTooltop(tempTTstring);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the pin clears the tooltip and hides both button panels, whichever one was
        // shown. The Tipos layout components are also turned off.
        main.UpdateStaticTooltop("");

        transform.Find("Tipos").gameObject.SetActive(false);
        transform.Find("Tipos").GetComponent<LayoutElement>().enabled = false;
        transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = false;
        transform.Find("Quitar").gameObject.SetActive(false);
    }
}

/*
 * Runs a helper character's dialogue. Awake fills Conv with every line, and the public methods
 * pick a line by index, write it to one of three Text targets and start a timed routine that shows
 * boca, then hides it after a set number of seconds. Most entry points first stop the routine held
 * in talkCo, so a new line restarts the timer. ShowChica activates the helper for a named screen,
 * labels its four question buttons through BotonesText and binds each button to an answer index.
 * Those indices are fixed positions in Conv, so the order of the Add calls decides which text each
 * button shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// As a MonoBehaviour, Unity runs Awake before Start, so Conv is already filled when Start selects
/// its first line.
/// </summary>
public class Talking : MonoBehaviour
{
	/// <summary>
	/// Awake appends to this serialized list, so the indices used in this class hold only when the
	/// list starts empty; entries set in the Inspector would shift every one of them.
	/// </summary>
	public List<string> Conv = new List<string>();
	public List<string> RandomConv = new List<string>();

	/// <summary>
	/// Target for the main talk written by SelecConv; SelecConvTutorial writes convTextTutorial
	/// instead, and HelpText writes hText.
	/// </summary>
	public Text convText;
	public Text convTextTutorial;
	/// <summary>
	/// Holds the routine started most recently and stays null until the first talk starts, which is
	/// why every StopCoroutine call on it is null-checked.
	/// </summary>
	private Coroutine talkCo;
	private int convSelected;
	/// <summary>
	/// Both timer fields are set by Hablar on each start and shared by any routine running at that
	/// moment, so they show the state of the latest talk only.
	/// </summary>
	public float duration;
	public float totalTime;

	/// <summary>
	/// Shown when a line starts and hidden by Hablar when its timer runs out.
	/// </summary>
	public GameObject boca;
	public GameObject chicaGO;
	/// <summary>
	/// These four buttons get their listeners rebuilt on every ShowChica call.
	/// </summary>
	public Button bHelp1;
	public Button bHelp2;
	public Button bHelp3;
	public Button bHelp4;

	public HorizontalLayoutGroup horLayout;
	/// <summary>
	/// Labels of bHelp1 to bHelp4 in that order; BotonesText writes them and hides any button whose
	/// label is empty.
	/// </summary>
	public Text b1text;
	public Text b2text;
	public Text b3text;
	public Text b4text;
	public Text hText;

	void Awake ()
	{
		// Entries 0 to 5 are the main talk: 0 is the greeting opened by Start and OnOpenTalk, and
		// 1 to 5 are answers picked by index through SelecConv.
		Conv.Add("Hello there! Welcome to Idle Pins. Did you have any questions for me?");
		Conv.Add("Do you really not know who I am?!\n\nUmm, I guess it’s fine. I am your assigned Pin Soldier. My name is Aigua! and I am a Master Rank Pin Soldier!\n\nI will be guiding and assisting you in this game. Did you have any other questions?");
		Conv.Add("I will start from the beginning. This world is inhabited far and wide by creatures called Pok...\n\n(...) Oh wait… My apologies. It looks like I have been playing too many video games lately. Let me start over.\n\nThis world has been invaded by a weird parasite that infects and mutate electrical devices and objects. As a Pin Soldier your job is to overcharge every mutated creature with your Pins.\n\nAnd no, there will not be compensation for doing this job.");
		Conv.Add("Yes, Pins! They are small devices capable of synthesizing the Oxygen into energy.\n\nEach Pin has its own unique functions but they will only work after being put into a Formation.There are many types of pins but there are three main types:\n\n- Attack Pins: Once charged its energy is released, damaging the parasites.\n- Support Pins: Possesses unique abilities that will improve other Pins performance.\n- Passive Pins: Possesses unique abilities that will take effect from your bag.");
		Conv.Add("We have discovered that each Pin produces energy with different frequencies but there are five main patterns that we have divided by color: Red, Blue, Green, Purple and Yellow.\n\nThose disgusting parasites have resistances and weaknesses to the colors, or even immunities. It's important to know which Pins to use in each situation. There are some more specs that make them unique, such as their charging speed or their brightness. If a Pin cant fit in a formation by its color, maybe its speed can match that slot.\n\nEach Formation is different and have a limited amount of slots. Try to combine your Pins to maximize your power.");
		Conv.Add("It is true, as a Pin Master I could just go to the final boss and end this whole mess but then there will be no game for you to play and you will have to go back to Google to search for a new Idle game.\n\nDon’t worry, I’ve got your back.\n\nOh, look at this. I found a Pin Code inside a <color=#FFA8A8>Cheesychipsu</color> bag yesterday. Take it, I don’t need low level Pins anymore. Enter the code in your Options Menu to claim the reward!\n\nIf you need any more help just remember that you are not the only Pin Soldier in the world. Join the Discord group to share information and strategies with the other soldiers.");

		// Entries 6 to 9 belong to the "synth" screen: 6 is its intro and 7 to 9 its answers.
		Conv.Add("Time for some science!");
		Conv.Add("First things first, here I am known as Dr. Aigua. I also happen to be a Master Synthesizer.\n\nIn this Laboratory you can level up your Pins. Why is this so important? Well, you can’t unlock new tuning stats if you don’t level up your Pins.\n\nThere is more; Your Pins damage, HP, and recovery amount will increase by 1% per Pin level and by an extra 5% every ten levels. What is with that face? Oh I see, you don’t like maths… Let’s keep it simple: a level 20 Pin will do +20% damage and an extra 10% (5% more at level 10 and 5% more at level 20), for a total of +30% damage… Huh? What is with that face?!");
		Conv.Add("You will need two things. The first thing is a Synth Machine, we will give you one every time you unlock a new tuneable Pin. The second thing are cells, you will need them to charge a Pin until it levels up.\n\nYou have to dismantle some Pins to get cells. I know it can be difficult to lose them but you will unlock tuning slots every ten Pin levels.Each Pin gives a different amount of cells which can be used on every machine Just remember this numberless formula: more cells, faster charge.");
		Conv.Add("You will lose all of your Cells and levels after starting a New Season but not the tuned Pins bonuses. Try not to be sad, if you work hard enough you will unlock upgrades to boost your Cells production and its efficiency.\n\nOh, and one more thing. Take this little <color=#FFA8A8>FreeCell</color> to start leveling your Pins.");

		// Entry 10 is empty, and removing it would shift entries 11 to 24 and break every index
		// ShowChica binds to them.
		Conv.Add("");
		// Entries 11 to 15 belong to the "tuning" screen, 11 being its intro.
		Conv.Add("Welcome to Idle Pins Underground!");
		Conv.Add("This is where you can improve your Pins by tuning up to 11 different stats. We don’t have any control over the results which is why you will get different values each time you tune a Pin.\n\nYou can tell if you did a good job based on the Rank obtained on that stat: <color=#B0B0B0>D</color>, <color=#86F678>C</color>, <color=#28E3FF>B</color>, <color=#FF51F5>A</color>, <color=Yellow>S</color> and <color=#FF504F>S+</color>.\n\nBe careful, all of the stats will change after each tuning. However… There is a way to keep the stats that you want ;)");
		Conv.Add("Mother of... how did you pass the final Pin Soldier Test without knowing the basics of tuning? Listen, every 10 Pin level you will unlock a new stat to tune. Pretty simple right?\nHere is some extra Master level information [ #Stats = Floor ( PinLevel / 10 ) + 1 ]\n\nYou should go to the SynthLab to level up you pins. There, you can dismantle some pins to get Cells. Remember that your Pins levels will be lost after starting a new season.\n\nHowever, your unlocked and tuned stats will still be active! You will always tune only the stats based on your Pin Level, so you will have the chance to tune or lock starting stats using less materials! ");
		Conv.Add("Of course you need materials! Kill Parasite Leaders to get as much Crysblood as possible. If you don’t have enough Crysblood you can switch the material to Derium instead.\n\nRemember that you can get Derium by logging in every day, in events, on coupons or by supporting the game. (Maybe Dev instead of game?) ");
		Conv.Add("There is one important thing you should know which is the secret to get awesome Pins. Pay Attention. Do you see that big Pin image? If you click a Star you can lock that stat and tune the Pin again.The stat will not change and you will not lose that awesome <color=Yellow>S</color> or <color=#FF504F>S+</color> ranked stat. Be careful because the cost of tuning will increase for each additional locked stat.\n\nThis is a good way to boost your Pins. Don’t worry if you have to save some derium, you will not lose any tuned stat after starting a new Season.\n\nRemember that Global Bonuses will take effect even if the pin is not in a Formation or if you don’t have it anymore.");

		// Entries 16 to 20 belong to the "form" screen, 16 being its intro.
		Conv.Add("A good strategy can make a big difference in a battle.");
		Conv.Add("In order to use an Attack or Support Pins in a battle you will need a Formation. Each Formation is different and has a different number and types of slots.\n\nHaving more slots means more Pins fighting, but a good Pin Soldier knows how to combine Pins and when to use each one to take advantage in the fight. Some Formations can even give bonuses and boost the Pins in it.\n\n");
		Conv.Add("As you know each Pin has different attributes such as its Color, Speed or Brightness. To put a Pin in a Formation the slot type must match with at least one of the attributes on the Pin.\n\n- Colors: Red, Blue, Green, Purple or Yellow.\n- Speed: Fast, Normal or Slow.\n- Brightness: Light or Dark.\n\nThere are two more types of slots that are very powerful and special...");
		Conv.Add("It’s true, the Support and Free slots.\n\nThe only way you can use a Support Pin in a fight is by using a Formation with one or more Support slots. Remember that Support Pins can boost all of your other Pin’s stats or give them some special abilities.\n\nThe Free slot is very powerful. You can use any Pin regardless of color, speed, or brightness. The only type of Pin that can’t be put in a Free slot is Support Pins.");
		Conv.Add("Any unlocked Formations will not be lost after a new season. This makes the new start much faster!\n\nSomething else that is pretty cool is each Formation owned will boost all of your Pins charge amount by 5%. But you already knew that, right?\n\nYou may already know that you can get new Formations by crafting but maybe you don’t know that some enemies can drop special Formations O_O");

		// Entries 21 to 24 belong to the "tow" screen; 24 is the last one, so with an empty
		// starting list Conv.Count is 25 and index 25 or above throws ArgumentOutOfRangeException.
		Conv.Add("You found The Tower!");
		Conv.Add("I thought this was a myth, but it is real! According to the legends, you have the power to create your own tower, manage the floors and collect resources by fighting the enemies inside.");
		Conv.Add("When it comes to searching floors, you have two types of rolls: Normal and Special. A Normal Expedition will always find floors with a material drop and a special item whereas a Special Expedition will find floors with a material drop and two special items. In both cases you will get an additional special item if you find a 4★ or 5★ Floor Tier, but more on that later!\n\nIf you have enough space the found floor will be added to the tower otherwise you will have to replace an existing floor. Keep those with an higher tier, quality or simply the ones with drops you want. The choice is up to you!");
		Conv.Add("Floors have enemies and those enemies have four different stats: Health Points (HP), Damage (DMG), Speed (SPD), Targets (TGT). The range of these stats will be based on the Floor Quality. Each stat will get a star rating and the overall Floor Tier will be the average of these ratings.\n\nThe Floor Quality unlocks new materials and drops. To increase the Floor Quality you will have to defeat 1,000 enemies * Maximum Quality while on a Maximum Quality floor.\n\nFollowing the rumors, Normal Expeditions will produce a Floor Quality between 1 and your Maximum Quality while Special Expeditions will have a minimum Floor Quality equal to your Maximum Quality / 2");

		RandomConv.Add("Fly my to the moon (...) ♫~");
		RandomConv.Add("Fly my to the moon (...) ♫~");
		RandomConv.Add("Fly my to the moon (...) ♫~");
		RandomConv.Add("Fly my to the moon (...) ♫~");

	}

	void Start ()
	{
		// Fills convText with the greeting and starts a 15-second talk before the helper is
		// hidden.
		SelecConv(0);
		// The helper stays hidden until ShowChica activates it.
		if (chicaGO.activeInHierarchy) chicaGO.SetActive(false);
	}

	public void OnOpenTalk()
	{
		if (talkCo != null)	StopCoroutine(talkCo);
		// SelecConv starts its own 15-second routine, then the 3-second routine started below is
		// stored in talkCo in its place.
		SelecConv(0);
		MoverBoca(true);
		StartTalkCO(3);
	}

	public void SelecConv(int i)
	{
		// The previous talk is stopped first so its timer cannot hide boca partway through the new
		// line.
		if (talkCo != null) StopCoroutine(talkCo);
		// A bad index throws here, after the previous routine has already stopped and before boca
		// is shown again.
		convText.text = Conv[i];
		MoverBoca(true);
		StartTalkCO(15);
	}

	public void SelecConvTutorial(int i)
	{
		if (talkCo != null)	StopCoroutine(talkCo);
		// Same flow as SelecConv, but the line goes to the tutorial Text.
		convTextTutorial.text = Conv[i];
		MoverBoca(true);
		StartTalkCO(15);
	}

	void StartTalkCO(float t)
	{
		// Overwrites talkCo, so the only routine that can still be stopped through this field is
		// the latest one.
		talkCo = StartCoroutine(Hablar(t));
	}

	IEnumerator Hablar(float t)
	{
		// Example: at 60 frames per second, t = 15 adds about 0.0167 per frame, so boca hides
		// after roughly 900 frames; with t = 0 it hides on the first frame.
		duration = t;
		totalTime = 0;
		
		while (totalTime <= duration)
		{
			totalTime += Time.deltaTime;
			// Uses >= so boca is hidden on the frame the time is reached, even if the while
			// condition would still allow one more pass when totalTime equals duration exactly.
			if (totalTime >= duration)
			{
				MoverBoca(false);
				// Ends the routine through the stored handle at its next yield, so boca is not
				// hidden again on later frames.
				StopCoroutine(talkCo);
			}
			yield return null;
		}
	}

	void MoverBoca(bool b)
	{
		if (b)
		{
			boca.SetActive(true);
		}
		else
		{
			boca.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the helper with the intro for screen s and wires its question buttons to answer
	/// indices. The listeners of an earlier screen are removed first; an unmatched s still
	/// activates the helper but leaves the texts unchanged and the buttons without handlers.
	/// </summary>
	public void ShowChica(string s)
	{
		chicaGO.SetActive(true);
		bHelp1.onClick.RemoveAllListeners();
		bHelp2.onClick.RemoveAllListeners();
		bHelp3.onClick.RemoveAllListeners();
		bHelp4.onClick.RemoveAllListeners();
		switch (s)
		{
			case "synth":
				HelpText(6);
				BotonesText("SynthLab?", "How it works?", "Anything else?", "");
				bHelp1.onClick.AddListener(() => HelpText(7));
				bHelp2.onClick.AddListener(() => HelpText(8));
				bHelp3.onClick.AddListener(() => HelpText(9));
				// Entry 10 is empty, but BotonesText hides this button because its label is "", so
				// the listener cannot be clicked.
				bHelp4.onClick.AddListener(() => HelpText(10));
				break;
			case "tuning":
				HelpText(11);
				BotonesText("What is this?", "How do I unlock stats?", "Do I need materials?", "Any Pin Master pro tip?");
				bHelp1.onClick.AddListener(() => HelpText(12));
				bHelp2.onClick.AddListener(() => HelpText(13));
				bHelp3.onClick.AddListener(() => HelpText(14));
				bHelp4.onClick.AddListener(() => HelpText(15));
				break;
			case "form":
				HelpText(16);
				BotonesText("Formations?", "Tell me more about Slot Types", "Special Slots?", "Anything else I should know?");
				bHelp1.onClick.AddListener(() => HelpText(17));
				bHelp2.onClick.AddListener(() => HelpText(18));
				bHelp3.onClick.AddListener(() => HelpText(19));
				bHelp4.onClick.AddListener(() => HelpText(20));
				break;
			case "tow":
				HelpText(21);
				BotonesText("What is this place?", "How do I get new floors?", "Tier, quality?", "");
				bHelp1.onClick.AddListener(() => HelpText(22));
				bHelp2.onClick.AddListener(() => HelpText(23));
				bHelp3.onClick.AddListener(() => HelpText(24));
				// Only three answers are bound here; the fourth button was cleared above and is
				// hidden by its empty label.
				break;
		}
	}

	public void HideChica()
	{
		chicaGO.SetActive(false);
	}

	/// <summary>
	/// Labels and visibility are set together, so whether a button shows depends on its label alone
	/// and not on whether a listener was bound to it.
	/// </summary>
	void BotonesText(string s1, string s2, string s3, string s4)
	{
		b1text.text = s1;
		b2text.text = s2;
		b3text.text = s3;
		b4text.text = s4;

		// Compares with "" only; a null label would show an empty button.
		if (s1 == "")
		{
			bHelp1.gameObject.SetActive(false);
		}
		else
		{
			bHelp1.gameObject.SetActive(true);
		}
		if (s2 == "")
		{
			bHelp2.gameObject.SetActive(false);
		}
		else
		{
			bHelp2.gameObject.SetActive(true);
		}
		if (s3 == "")
		{
			bHelp3.gameObject.SetActive(false);
		}
		else
		{
			bHelp3.gameObject.SetActive(true);
		}
		if (s4 == "")
		{
			bHelp4.gameObject.SetActive(false);
		}
		else
		{
			bHelp4.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Writes to hText, the helper's answer area, and restarts the 15-second timer the same way
	/// SelecConv does.
	/// </summary>
	void HelpText(int i)
	{
		hText.text = Conv[i];
		if (talkCo != null)	StopCoroutine(talkCo);
		MoverBoca(true);
		StartTalkCO(15);
	}
}

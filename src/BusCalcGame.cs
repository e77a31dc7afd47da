/*
 * Runs a quiz in which a bus controller presents multiplication or division problems and the
 * player builds an answer from digit keys. Start sets up sound, event hooks and random sources,
 * then asks the first problem. Digit, remove and check clicks reach the controller only while
 * canClick is set. The controller reports back through OnAnswer, BusMoveComplete and OnEnd. A
 * right answer leads, after two seconds, either to die(1) once toAsk answers are right or to a bus
 * move whose end generates the next problem; wrong answers cost lives until die(0).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Serialization;

public class BusCalcGame : MathUtil.SimpleCalcGenerator {

  [SerializeField] CustomGameScript customGameScript;
  [SerializeField] LifeHUD lifeHud;
  [SerializeField] AudioClip goodFXClip, badFXClip, clickFXClip;
  [SerializeField, Space] GameObject starsFX;
  [SerializeField] ObjectSequence[] numbers;
  [SerializeField] GameObject removeButton;
  [SerializeField] GameObject checkButton;
  [SerializeField, ReadOnly] MathUtil.SimpleCalc calc;
  [SerializeField] BusController busController;
  /// <summary>
  /// The parity of its value picks the operation: even gives multiplication, odd gives division.
  /// </summary>
  Randomizer calcTypeRandom;
  bool canClick = false;
  /// <summary>
  /// Never changes from 0, so every BusMoveComplete re-enables clicks.
  /// </summary>
  readonly int stepIndex = 0;
  [SerializeField] int toAsk;
  /// <summary>
  /// Counts right answers; EffectDone compares it with toAsk to end the game.
  /// </summary>
  [SerializeField, ReadOnly] int asked = 0;
  SoundManager soundManager;
  SoundClip goodFXSoundClip;
  SoundClip badFXSoundClip;
  SoundClip clickFXSoundClip;
  /// <summary>
  /// Start appends 100 generated division facts here, so entries set in the Inspector stay in the
  /// pool as well.
  /// </summary>
  [SerializeField] List<DivisionTable> divisionTables = new List<DivisionTable>();
  Randomizer divisionCalcRandom;

  // Start is called before the first frame update
  void Start() {
    InitializeSoundManager();
    calcTypeRandom = new Randomizer(0,toAsk);
    // Events are hooked before the first problem is generated so the controller's callbacks for it
    // are received.
    InitializeCallbacks();
    // The pool must be filled before the randomizer below is built from it.
    GetDivisionTable();
    divisionCalcRandom = new Randomizer(divisionTables);
    GenerateCalc();
    canClick = true;
  }

  /// <summary>
  /// For each denominator from 1 to 10, adds its first ten multiples as numerators, so every
  /// quotient is a whole number from 1 to 10; denominator 3 gives 3/3, 6/3 … 30/3.
  /// </summary>
  void GetDivisionTable() {
    for(int i = 0;i<10;i++) {
      int denominator = i + 1;
      int numerator = 0;
      for(int j = 0;j<10;j++) {
        numerator += denominator;
        DivisionTable td = new DivisionTable();
        td.Numerator = numerator;
        td.Denominator = denominator;
        divisionTables.Add(td);
      }
    }
  }

  void InitializeCallbacks() {
    busController.BusMoveComplete += HandleBusMoveCompleted;
    busController.OnAnswer += HandleAnswer;
    busController.OnEnd += HandleMoveBusEnd;
    for(int i = 0;i<numbers.Length;i++) {
      ObjectSequence number = numbers[i];
      // Each key shows the digit of its array position, and OnNumberClick sends that index as the
      // digit, so the array order sets the key values.
      number.setCurrentChildIndex(i);
      number.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnNumberClick;
    }
    removeButton.AddComponent<MouseEventSystem>().MouseEvent += OnRemove;
    checkButton.AddComponent<MouseEventSystem>().MouseEvent += OnCheck;
  }

  void InitializeSoundManager() {
    SoundManager.reset();
    soundManager = SoundManager.getInstance();
    goodFXSoundClip = soundManager.addSound(goodFXClip,"SFX");
    badFXSoundClip = soundManager.addSound(badFXClip,"SFX");
    clickFXSoundClip = soundManager.addSound(clickFXClip,"SFX");
  }

  void HandleMoveBusEnd() {
    GenerateCalc();
  }

  void HandleAnswer(bool correct) {
    // After a right answer this drops further answers until the next bus move completes.
    if(!canClick) return;
    if(correct) {
      goodFXSoundClip.Play();
      canClick = false;
      Debug.Log("Good!");
      starsFX.SetActive(true);
      StartCoroutine(EffectDone());
    }
    else {
      // decreaseLifes returns the lives left; at zero or below the game ends as a loss.
      if(lifeHud.decreaseLifes()<=0) {
        Debug.Log("END GAME BAD!");
        customGameScript.die(0);
      }
      else {
        // With lives left the entry is cleared through the same controller call the remove button
        // uses, and the same problem stays.
        busController.OnRemove();
        badFXSoundClip.Play();
        Debug.Log("Bad!");
      }
    }
  }

  /// <summary>
  /// The two-second wait lets the stars play before the answer is counted.
  /// </summary>
  IEnumerator EffectDone() {
    yield return new WaitForSeconds(2f);
    asked++;
    if(asked>=toAsk) {
      Debug.Log("END GAME!");
      customGameScript.die(1);
    }
    else {
      // The controller's OnEnd then calls HandleMoveBusEnd, which generates the next problem;
      // clicks stay off until BusMoveComplete.
      busController.MoveBusToEnd();
      starsFX.SetActive(false);
    }
  }

  void OnCheck(GameObject target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN && canClick) {
      busController.OnCheck();
    }
  }

  void OnRemove(GameObject target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN && canClick) {
      busController.OnRemove();
    }
  }

  void OnNumberClick(ObjectSequence target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN && canClick) {
      clickFXSoundClip.Play();
      busController.AppendResult((int)target.CurrentChildIndex);
    }
  }

  void HandleBusMoveCompleted() {
    canClick = stepIndex==0;
  }

  void GenerateCalc() {
    // Clearing all four operation flags leaves only the one set below active when the generator is
    // configured.
    ResetCalcGenerator();
    if(calcTypeRandom.getRandom()%2==0) {
      useMultiplication = true;
      // Both factors are drawn from 1 to 10.
      firstTermRange = new NumberRange(1,10);
      secondTermRange = new NumberRange(1,10);
      Configure();
      calc = GenerateCalc(true);
      Debug.Log(calc);
      busController.MoveBus(calc);
    }
    else {
      // A random entry of the division pool is turned straight into a division problem, without
      // the generator's configuration.
      DivisionTable divTable = divisionTables[divisionCalcRandom.getRandom()];
      useDivision = true;
      MathUtil.SimpleCalc.Create(divTable.Numerator,divTable.Denominator,MathUtil.MathOperation.DIVISION,out MathUtil.SimpleCalc calc);
      busController.MoveBus(calc);
    }
  }

  void ResetCalcGenerator() {
    useMultiplication = false;
    useAddition = false;
    useDivision = false;
    useSubstraction = false;
  }

  [Serializable]
  public class DivisionTable {
    [FormerlySerializedAs("first")] public int Numerator;
    [FormerlySerializedAs("second")] public int Denominator;
  }
}

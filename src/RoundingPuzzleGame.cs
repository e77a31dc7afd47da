/*
 * Plays two rounding levels on a puzzle of numbered pieces. Level 0 pieces hold distinct hundreds
 * and level 1 pieces hold distinct tens. The pieces blink one at a time while three answer numbers
 * appear, one close to the blinking piece's number and two further away. A right pick plays stars
 * and moves to the next piece. After the last piece, a fade brings in level 1, or the game ends
 * with die(1) once level 1 is done; a wrong pick costs a life, and die(0) ends the game when none
 * remain.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;

public class RoundingPuzzleGame : CustomGameScript {

  [SerializeField] LifeHUD lifeHud;
  [SerializeField] AudioClip goodFXClip, badFXClip;
  [SerializeField] GameObject[] puzzleImages;
  [SerializeField] GameObject starsTransform;
  [SerializeField] GameObject[] levels;
  [SerializeField] Sprite[] sprites;
  [SerializeField] Color[] puzzleShapesColors;
  [SerializeField] ParticleSystemCleaner starsFX;
  [SerializeField] RoundPuzzlePiece[] puzzlePieces;
  [SerializeField] ClickableAnswerNumber[] answers;
  /// <summary>
  /// Piece numbers by piece index, with hundreds for level 0 and tens for level 1.
  /// </summary>
  [SerializeField, ReadOnly] List<int> hundreds = new List<int>();
  [SerializeField, ReadOnly] List<int> tens = new List<int>();
  [SerializeField, ReadOnly] List<int> answerNumbers = new List<int>();

  [SerializeField] int level = 0;
  /// <summary>
  /// Index of the piece being asked; the fade resets it for the next level.
  /// </summary>
  int currentBlinkPiece = 0;
  FadeScreen FSCreen;
  SoundManager soundManager;
  SoundClip goodFXSoundClip;
  SoundClip badFXSoundClip;
  bool canClick = true;

  void Start() {
    InitializeSoundManager();
    FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE,"Foreground9");
    FSCreen.FadeEvent += OnFade;
    // Four hundreds and nine tens are drawn, and a level's pieces and colors are indexed by piece,
    // so a level can have no more pieces than these hold.
    hundreds = GetRandomHundredNumbers(4);
    tens = GetRandomTensNumbers(9);
    foreach(ClickableAnswerNumber answer in answers) {
      answer.OnAnswerClick += HandleAnswerClick;
    }

    InitializePuzzle();
  }

  void InitializeSoundManager() {
    SoundManager.reset();
    soundManager = SoundManager.getInstance();
    goodFXSoundClip = soundManager.addSound(goodFXClip,"SFX");
    badFXSoundClip = soundManager.addSound(badFXClip,"SFX");
  }

  /// <summary>
  /// On FADE_OUT the finished level is hidden and the next one is set up; on INVISIBLE, clicks that
  /// MoveNext turned off come back.
  /// </summary>
  void OnFade(FadeScreen target,FadeState state) {
    switch(state) {
      case FadeState.FADE_OUT:
        levels[level].SetActive(false);
        level++;
        starsTransform.SetActive(false);
        currentBlinkPiece = 0;
        InitializePuzzle();
        break;
      case FadeState.INVISIBLE:
        canClick = true;
        break;
    }
  }

  void InitializePuzzle() {
    levels[level].SetActive(true);
    foreach(GameObject go in puzzleImages) {
      go.SetActive(false);
    }
    puzzleImages[level].SetActive(true);
    // Pieces are collected from the level's children, so their order sets the asking order and
    // which number and color each piece gets.
    puzzlePieces = levels[level].GetComponentsInChildren<RoundPuzzlePiece>();
    for(int i = 0;i<puzzlePieces.Length;i++) {
      puzzlePieces[i].SetNumber((level == 0) ? hundreds[i] : tens[i],puzzleShapesColors[i]);
    }
    // The range is half the rounding step: 50 for hundreds, 5 for tens.
    Ask((level==0) ? 50 : 5);
  }

  void Ask(int range) {
    // The three answers are shuffled so the close one has no fixed slot; the loop below reads one
    // number per answer, so there can be at most three answers.
    answerNumbers = GetAnswerNumbers((level==0) ? hundreds[currentBlinkPiece] : tens[currentBlinkPiece],range);
    ArrayUtils.randomizeList(ref answerNumbers);
    for(int i = 0;i<answers.Length;i++) {
      ClickableAnswerNumber answer = answers[i];
      // The answer gets the sprite named like the piece's current shape; GetSpriteByName returns
      // null when no sprite matches.
      answer.Init(answerNumbers[i],GetSpriteByName(puzzlePieces[currentBlinkPiece].ToString()),puzzleShapesColors[currentBlinkPiece]);
      // Each answer scales up from zero to half size, starting 0.01 seconds after the previous
      // one.
      answer.transform.DOScale(new Vector3(0.5f,0.5f,0f),0.5f).From(0.0f,true).SetEase(Ease.OutExpo).SetDelay((i)*0.01f);
    }
    puzzlePieces[currentBlinkPiece].Show();
  }

  public Sprite GetSpriteByName(string name) {
    foreach(Sprite sprite in sprites) {
      if(sprite.name==name) return sprite;
    }
    return null;
  }

  void HandleAnswerClick(ClickableAnswerNumber target,int roundHundredTargetNumber,int roundTensTargetNumber) {
    if(!canClick) return;
    // The answer reports its value rounded both ways, and the level picks which one must equal the
    // piece's number.
    int targetNumber = level==0 ? roundHundredTargetNumber : roundTensTargetNumber;
    if(puzzlePieces[currentBlinkPiece].GetNumber()==targetNumber) {
      goodFXSoundClip.Play();
      Instantiate(starsFX,puzzlePieces[currentBlinkPiece].transform.position,Quaternion.identity);
      MoveNext();
    }
    else {
      if(lifeHud.decreaseLifes()<=0) {
        Debug.Log("END GAME BAD!");
        die(0);
      }
      else {
        badFXSoundClip.Play();
        Debug.LogFormat("Bad answer!ROUND TARGET: {0} TARGET: {1}",target.GetRoundedNumberToNearestTen(),targetNumber);
        target.OnBadAnswer();
      }
    }
  }

  void MoveNext() {
    puzzlePieces[currentBlinkPiece].StopBlink();
    currentBlinkPiece++;
    // Once every piece is done, clicks stop until the fade finishes.
    if(currentBlinkPiece>=puzzlePieces.Length) {
      canClick = false;
      starsTransform.SetActive(true);
      Debug.Log("Level Complete!");
      StartCoroutine(OnLevelComplete());
    }
    else {
      int range = (level==0) ? 50 : 5;
      Ask(range);
    }
  }

  IEnumerator OnLevelComplete() {
    yield return new WaitForSeconds(2);
    // Only levels 0 and 1 are played.
    if(level>=1) {
      Debug.Log("END GAME!");
      die(1);
    }
    else
      FSCreen.FadeInOut(0.7f,0.5f);
  }

  /// <summary>
  /// The first number comes from a Randomizer between target − range and target + range − 1, with
  /// the target blocked. For target 300 and range 50 that is 250 to 349, while the other two come
  /// from 200–249 or 350–400.
  /// </summary>
  List<int> GetAnswerNumbers(int targetRoundNumber,int range) {
    List<int> numbers = new List<int>();
    int lowerBound = targetRoundNumber - range;
    int upperBound = targetRoundNumber + (range - 1);
    Randomizer randomizer = new Randomizer(lowerBound,upperBound);
    randomizer.randomRule.addBlock(targetRoundNumber);
    int firstNumber = randomizer.getRandom();
    // These two bands lie just outside the first one and reach out to twice the range.
    int lb1 = targetRoundNumber - (range * 2);
    int ub1 = targetRoundNumber - (range + 1);
    int lb2 = targetRoundNumber + range;
    int ub2 = targetRoundNumber + (range * 2);
    // The shared set keeps the second and third numbers distinct.
    HashSet<int> usedNumbers = new HashSet<int>();
    int secondNumber = GetRandomNumberInRange(lb1,ub1,lb2,ub2,firstNumber,usedNumbers);
    int thirdNumber = GetRandomNumberInRange(lb1,ub1,lb2,ub2,firstNumber,usedNumbers);
    numbers.Add(firstNumber);
    numbers.Add(secondNumber);
    numbers.Add(thirdNumber);
    return numbers;
  }

  int GetRandomNumberInRange(int lowerBound1,int upperBound1,int lowerBound2,int upperBound2,int goodNumber,HashSet<int> usedNumbers) {
    Debug.LogFormat("{0}-{1} | {2}-{3}",lowerBound1,upperBound1,lowerBound2,upperBound2);
    int value;
    do {
      // Each try picks one band with even odds; Random.Range excludes its int upper bound, so the
      // +1 makes both bands inclusive.
      if(UnityEngine.Random.value<=0.5f) value = UnityEngine.Random.Range(lowerBound1,upperBound1+1);
      else value = UnityEngine.Random.Range(lowerBound2,upperBound2+1);
    } while(usedNumbers.Contains(value) || value==goodNumber);
    usedNumbers.Add(value);
    return value;
  }

  public List<int> GetRandomHundredNumbers(int count) {
    List<int> numbersList = new List<int>();
    while(numbersList.Count<count) {
      // Only 8 values exist, so a count above 8 could never be reached.
      int randomNumber = UnityEngine.Random.Range(1,9) * 100; // Random number between 1 and 8, then multiply by 100
      if(!numbersList.Contains(randomNumber)) {
        numbersList.Add(randomNumber);
      }
    }
    return numbersList;
  }

  public List<int> GetRandomTensNumbers(int count) {
    List<int> numbersList = new List<int>();
    while(numbersList.Count<count) {
      int randomNumber = UnityEngine.Random.Range(11,101) * 10; // Random number between 11 and 100, then multiply by 10
      // Dropping multiples of 100 leaves 81 possible values, from 110 to 990.
      if(!IsMultipleOfHundred(randomNumber) && !numbersList.Contains(randomNumber)) {
        numbersList.Add(randomNumber);
      }
    }
    return numbersList;
  }

  public bool IsMultipleOfHundred(int number) {
    return number % 100 == 0;
  }

  public bool IsMultipleOfTens(int number) {
    return number % 10 == 0;
  }

  

}

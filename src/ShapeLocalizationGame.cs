/*
 * Runs a grid coordinate game: each question spawns a random shape and shows a random letter and
 * number, and the player must hover the grid cell they name. InitializeGrid maps every key from
 * A:1 to H:8 to a grid point and hooks the mouse events of each grid element. DoAsk builds the key
 * from the shown children's names. A correct cell flies the shape onto it and asks again while the
 * letter randomizer has values left, otherwise it ends with die(1); wrong cells cost lives.
 */
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;
using System;
using System.Collections.Generic;
using System.Text;
using EduUtils.Events;
using UnityEngine;
using DG.Tweening;

public class ShapeLocalizationGame : CustomGameScript {
    [SerializeField]
    private GameObject stars;
    [SerializeField]
    private LifeHUD lifeHud;
    [SerializeField]
    private AudioClip hitFx, goodFx;
    [SerializeField]
    private ParticleSystemCleaner starsFX;
    [SerializeField]
    private ObjectSequence letterSequence, numberSequence, formSequencePrefab;
    [SerializeField]
    private GridRep grid;
    [SerializeField]
    private Transform formSpawnPoint;
    private SoundManager _sManager;
    private SoundClip _hitFXClip, _goodFXClip;
    private Randomizer _letterRandom, _numberRandom, _formRandom;
    private ObjectSequence _tableShape;
    private bool _canClick = true;
    /// <summary>
    /// Keys take the form letter:row and map to (8 - row, column), so A:8 gives (0, 0) and H:1
    /// gives (7, 7).
    /// </summary>
    private readonly Dictionary<string, GridPoint> _gridMap = new();
    private string _pattern = "";
    /// <summary>
    /// Remembers the last wrong cell so that repeated OVER events on it cost only one life.
    /// </summary>
    private GameObject _lastClickedCell = null;
    void Start() {
        _letterRandom = new Randomizer(letterSequence.children);
        _numberRandom = new Randomizer(numberSequence.children);
        _formRandom = new Randomizer(formSequencePrefab.children);
        InitializeSoundManager();
        InitializeGrid();
        DoAsk();
    }

    private void DoAsk() {
        // Each question spawns a new shape instance from the prefab.
        _tableShape = Instantiate(formSequencePrefab, formSpawnPoint.position, Quaternion.identity);
        _tableShape.setCurrentChildIndex(_formRandom.getRandom());
        numberSequence.setCurrentChildIndex(_numberRandom.getRandom());
        letterSequence.setCurrentChildIndex(_letterRandom.getRandom());

        StringBuilder builder = new();
        // Takes the third underscore-separated part of the child's name, so a child named
        // Letter_2_C yields C; names need at least three parts.
        builder.Append(letterSequence.CurrentChild.name.Split('_')[2]);
        builder.Append(":");
        builder.Append(numberSequence.CurrentChild.name.Split('_')[2]);
        _pattern = builder.ToString();
        // Called only as a check: a key with no match throws ArgumentException here, before input
        // is enabled.
        GetCell(_pattern);
        _canClick = true;
    }

    private void InitializeSoundManager() {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _hitFXClip = _sManager.addSound(hitFx, "SFX");
        _goodFXClip = _sManager.addSound(goodFx, "SFX");
    }

    private void InitializeGrid() {
        _gridMap.Clear();
        string[] letters = { "A", "B", "C", "D", "E", "F", "G", "H" };
        for (int col = 0; col < letters.Length; col++) {
            // Rows run from 8 down to 1, so row 8 gets first index 0.
            for (int row = 8; row >= 1; row--) {
                _gridMap[$"{letters[col]}:{row}"] = new GridPoint(8 - row, col);
            }
        }

        for (int i = 0; i < grid.Length; i++) {
            foreach (GameObject elem in grid[i].elements) {
                elem.AddComponent<MouseEventSystem>().MouseEvent += OnCellClick;
            }
        }
    }

    private void OnCellClick(GameObject target, MouseEventType type) {
        if (type == MouseEventType.OVER && _canClick) {
            // The hovered element's grid position is compared with the point mapped for the
            // current key.
            if (grid.getPositionOfDirectChild(target) == GetCell(_pattern)) {
                _goodFXClip.Play();
                Debug.Log("Good!");
                _canClick = false;
                // Unhooks the correct cell so it no longer reacts in later questions.
                target.GetComponent<MouseEventSystem>().MouseEvent -= OnCellClick;
                Instantiate(starsFX, target.transform.position, transform.rotation);
                // Object animations
                _tableShape.transform.DOScale(0.75f, 1).SetEase(Ease.Linear);
                _tableShape.transform.DOMove(target.transform.position, 1).SetEase(Ease.Linear).
                    OnComplete(() => {
                        // Only the letter randomizer decides when the game ends; the number and
                        // shape randomizers are not checked.
                        if (_letterRandom.randomRule.hasNumbersLeft()) {
                            DoAsk();
                        } else {
                            Debug.Log("END GAME GOOD!");
                            die(1);
                        }
                    });
                _lastClickedCell = null;
            } else {
                // A second OVER on the same wrong cell is ignored; hovering a different cell or
                // the correct one resets this.
                if (_lastClickedCell == target) { return; }
                    _lastClickedCell = target;
                Debug.Log("Bad!");
                // On the last life, die(0) is called without the hit sound.
                if (lifeHud.decreaseLifes() <= 0) {
                    Debug.Log("END GAME BAD!");
                    die(0);
                } else {
                    _hitFXClip.Play();
                }                
            }
        }
    }

    private GridPoint GetCell(string position) {
        if (_gridMap.TryGetValue(position, out GridPoint cell)) {
            return cell;
        } else {
            throw new ArgumentException("Invalid position");
        }
    }
}

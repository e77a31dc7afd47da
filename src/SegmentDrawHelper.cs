/*
 * Draws the road for one question: vertical markers dividing a span into equal parts, a rider
 * beside the second marker, and two tiled halves of a segment sprite covering the span from that
 * marker to the end. The distance label is moved under the first half. Every spawned object is
 * tracked so that Clear, called at the start of each Draw, destroys the previous drawing.
 */
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class SegmentDrawHelper : MonoBehaviour {

    [SerializeField]
    private Transform verticalLinePrefab;
    [SerializeField]
    private Transform startSegmentTransform, endSegmentTransform, bicyclistTransform;
    [SerializeField]
    private SpriteRenderer segmentSpriteRenderer;
    [SerializeField]
    private ObjectSequenceNumberDisplay remainingDistanceNumber;

    private readonly List<Transform> _spawnedObjects = new();
    /// <summary>
    /// segments must be at least 1; with 1, the only markers are start and end, so index 1 is the
    /// end marker.
    /// </summary>
    public void Draw(int segments, int remainingDistance) {
        Clear();
        List<Transform> verticalLines = new() {
            Instantiate(verticalLinePrefab, startSegmentTransform.position, Quaternion.identity)
        };
        // Because it starts at 1 and one vertical line was already placed
        for (int i = 1; i < segments; i++) {
            // With segments 4, markers land at fractions 0.25, 0.5 and 0.75 between the endpoints,
            // which gives five markers in all.
            verticalLines.Add(Instantiate(verticalLinePrefab, Vector3.Lerp(startSegmentTransform.position, endSegmentTransform.position, i / (float)segments), Quaternion.identity));
        }
        verticalLines.Add(Instantiate(verticalLinePrefab, endSegmentTransform.position, Quaternion.identity));
        // Instantiate Bicyclist at 0.5 "meters" of the first vertical line
        Vector3 pos = new(verticalLines[1].position.x - 0.5f, verticalLines[1].position.y + 0.5f);
        // The rider is placed 0.5 left of and 0.5 above the marker at index 1.
        _spawnedObjects.Add(Instantiate(bicyclistTransform, pos, Quaternion.identity));
        // Put vertical lines into a single list
        _spawnedObjects.AddRange(verticalLines);
        // Configurate segment sprites at 0.01 "meters" since the end of the first vertical line
        Vector2 firstHalfPos = new(verticalLines[1].position.x + 0.01f, verticalLines[1].position.y - 0.5f);
        // Both halves sit 0.5 below that marker, one just right of it and one just left of the
        // end; the second is mirrored.
        Vector2 secondHalfPos = new(endSegmentTransform.position.x - 0.01f, verticalLines[1].position.y - 0.5f);
        SpriteRenderer firstHalf = Instantiate(segmentSpriteRenderer, firstHalfPos, Quaternion.identity);
        _spawnedObjects.Add(firstHalf.transform);
        SpriteRenderer secondHalf = Instantiate(segmentSpriteRenderer, secondHalfPos, Quaternion.identity);
        secondHalf.flipX = true;
        _spawnedObjects.Add(secondHalf.transform);

        // Each half is tiled to half the distance from that marker to the end and is 0.28 high.
        float size = Vector3.Distance(verticalLines[1].position, endSegmentTransform.position);
        firstHalf.drawMode = SpriteDrawMode.Tiled;
        firstHalf.size = new Vector2(size / 2, 0.28f);
        secondHalf.drawMode = SpriteDrawMode.Tiled;
        secondHalf.size = new Vector2(size / 2, 0.28f);

        remainingDistanceNumber.setNumber(remainingDistance);
        // The label sits 0.5 past the first half's width and one unit lower.
        Vector2 textSpawnPos = new (firstHalfPos.x + firstHalf.size.x + 0.5f, firstHalfPos.y - 1);
        remainingDistanceNumber.transform.position = textSpawnPos;
        
    }

    public void Clear() {
        foreach (Transform obj in _spawnedObjects) {
            // Destroying the game object removes the markers, the rider and both sprite halves.
            Destroy(obj.gameObject);
        }
        _spawnedObjects.Clear();
    }

}

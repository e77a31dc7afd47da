using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using EduUtils.Interface.CapitolInterface;

[ExecuteInEditMode]
public class InterfaceCapResolver : MonoBehaviour
{
    public bool tryToResolve;

    private void Update()
    {
        if (tryToResolve)
        {
            tryToResolve = false;
            int capNumber = int.Parse(name.Replace("cap", ""));
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform trn = transform.GetChild(i);

                if (trn.name.Contains("game"))
                {
                    trn.name = "cap" + capNumber + "game" + (i + 1);
                    CircleCollider2D c = trn.gameObject.GetComponent<CircleCollider2D>();
                    c.offset = new Vector2(0, 1.35f);
                    c.radius = 1.35f;
                    Element e = trn.gameObject.GetOrAddComponent<Element>();
                    e.type = CapElementType.GAME;
                    e.ElementID = i + 1;
                }
            }
        }
    }
}

/*
 * Base for equation components; Generate does nothing here, and the getters return the serialized
 * result and equation fields unchanged.
 */
using UnityEngine;

public abstract class AbstractEquation : MonoBehaviour
{
    [ReadOnly]
    public int result;

    [ReadOnly]
    public string equation;

    public virtual void Generate()
    {
    }

    public virtual int GetResult()
    {
        return result;
    }

    public virtual string GetEquationString()
    {
        return equation;
    }
}

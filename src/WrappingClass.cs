/*
 * Serializable object holding a single list of integers.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WrappingClass
{
    public List<int> ToWrap;
}

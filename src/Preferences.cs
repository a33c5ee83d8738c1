/*
 * Empty class with no members or state.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class Preferences
{
}

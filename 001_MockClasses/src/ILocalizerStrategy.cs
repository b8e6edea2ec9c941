/*
 * Strategy that turns original text into its localized string.
 */
using UnityEngine;

public interface ILocalizerStrategy
{
    string Localize(string originalText);
}

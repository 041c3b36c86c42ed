/*
 * Named list type for LanguageItem entries, with no added behavior.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class LanguageList : List<LanguageItem> { }
}

/*
 * A named list type for LanguageItem values, with no members of its own.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class LanguageList : List<LanguageItem>
    {

    }
}

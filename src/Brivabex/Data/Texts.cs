/*
 * String-to-string dictionary type for text entries loaded by TextService.
 */
using System.Collections.Generic;

namespace Brivabex.Data
{
    public class Texts : Dictionary<string, string>
    {
    }
}

/*
 * Lists every full route path the app knows.
 */
using System.Collections.Generic;

namespace DeepL.Models.Routing;

public interface IRouter
{
    IEnumerable<string> AllFullPaths { get; }
}

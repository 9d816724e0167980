/*
 * The views and the module a hint request can come from, numbered 1 to 6; IHintResourceManager
 * takes this value when it picks an icon.
 */
using System;

namespace FTM.Shared.Services
{
    [Flags]
    public enum HintRequestSource
    {
        FamilyView = 1,
        PedigreeView = 2,
        ListView = 3,
        DetailView = 4,
        InfoView = 5,
        ResearchModule = 6,
    }
}

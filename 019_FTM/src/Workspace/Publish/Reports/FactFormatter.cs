/*
 * Compiles a fact type's sentence format once into an array of per-segment actions, then replays
 * them for each fact to emit text chunks into a report inline processor. The constructor splits
 * the format around brace-delimited tokens: recognised tokens become calls into the sentence
 * formatter, and other non-empty segments become literal text. Parse runs those actions against a
 * fresh ParseContext, which tracks whether a separator space is owed, and then appends a citation
 * chunk when one is requested.
 */
using System;
using System.Linq;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Formatters;
using System.Text.RegularExpressions;

namespace FTM.Workspace.Publish.Reports
{
    public class FactFormatter
    {
        IFactType _factType;

        delegate void AddRunToContainer(ref ParseContext ctx);

        AddRunToContainer[] _parts;
      
        public FactFormatter(IFactType type)
        {
            _factType = type;

            var tokenLookup = TokenExpressions.Tokens.ToDictionary(token => token.DataTag.ToLower());

            // The capture group makes Split keep each matched token, such as {a/b} or {(x)}, as
            // its own element, so literal text and tokens stay in their original order.
            var r = new Regex(@"({\(?[\w/]+\)?})");
            var sentenceFormat = _factType.SentenceFormat;
            var split = r.Split(sentenceFormat);
            var count = split.Length;
            _parts = new AddRunToContainer[count];

            // Split yields empty strings where a token starts or ends the format or two tokens
            // touch; those slots stay null and Parse skips them.
            for (int i = 0; i < count; i++)
            {
                var s = split[i];
                var lc = s.ToLower();
                CustomSentenceFactToken token;
                // Only the lookup text is lowercased, so token matching ignores case, while
                // literal segments keep their original casing.
                if (tokenLookup.TryGetValue(lc, out token))
                {
                    var tokenType = token.TokenType;
                    _parts[i] = (ref ParseContext ctx) => AddFactPart(tokenType, ref ctx);
                }
                else if (s.Length > 0)
                {
                    _parts[i] = (ref ParseContext ctx) => AddPlainText(s, ref ctx);
                }
            }
        }

        void AddPlainText(string str, ref ParseContext ctx)
        {
          // A whitespace-only segment writes nothing and marks a pending space instead. A later
          // literal segment resets this flag.
          ctx.AddSpaceOnNextText = string.IsNullOrWhiteSpace(str);
          if (!ctx.AddSpaceOnNextText)
          {
            ctx.AddChunk(str, ChunkType.NormalText);
          }   
        }

        void AddFactPart(FactTokenType type, ref ParseContext ctx)
        {
            ctx.formatter.ExtractChunkForTokenType(ctx, ctx.rootPerson, ctx.Options, type, 0, ctx.fact);
        }

        public void Parse(IFact fact, IPerson root, ReportInlinesProcessor proc, GenealogyFactSentenceFormatInfo formatter, FormatOptions options)
        {
            // ParseContext is a struct passed by ref to each part, so flag changes made by one
            // segment are seen by the next.
            var ctx = new ParseContext(fact, root, proc, formatter, options);

            foreach (var item in _parts)
            {
                item?.Invoke(ref ctx);
            }

            // A fact that is not an ICitationContainer reaches the generator as null.
            if (options.HasFlag(FormatOptions.ShowCitation) && formatter.CitationStringGenerator != null)
            {
                var str = formatter.CitationStringGenerator.GetCitationString(fact as ICitationContainer);
                proc.AddChunk(str, ChunkType.CitationText);
            }
        }



        struct ParseContext : IInlinedTextProcessor
        {
            public FormatOptions Options { get;  }

            public readonly IFact fact;
            public readonly IPerson rootPerson;
            public readonly ReportInlinesProcessor processor;
            public readonly GenealogyFactSentenceFormatInfo formatter;
            internal bool AddSpaceOnNextText;
            internal string PrevText;

            public ParseContext(IFact f, IPerson root, ReportInlinesProcessor proc, GenealogyFactSentenceFormatInfo fmt, FormatOptions opts)
            {
                fact = f;
                rootPerson = root;
                processor = proc;
                formatter = fmt;
                Options = opts;
                AddSpaceOnNextText = false;
                PrevText = null;
            }

            public void AddChunk(string text, ChunkType type)
            {
                AddChunkWithExtras(text, type, null);
            }

            public void AddChunkWithExtras(string text, ChunkType type, FormatExtras extras)
            {
                // Blank text is still forwarded but leaves the pending space owed; only the first
                // non-blank chunk consumes it.
                if (!string.IsNullOrWhiteSpace(text) && AddSpaceOnNextText)
                {
                    AddSpaceOnNextText = false;
                    processor.AddSeparatorSpaceIfNeeded();
                }

                processor.AddChunkWithExtras(text, type, extras);
                PrevText = text;
            }

            public void Clear()
            {
            }

            public void AddSeparatorSpaceIfNeeded()
            {
                processor.AddSeparatorSpaceIfNeeded();
            }
        }
    }
}

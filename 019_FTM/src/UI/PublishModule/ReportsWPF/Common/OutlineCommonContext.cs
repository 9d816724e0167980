/*
 * Holds the outline report's settings. Each setter does nothing when the new value equals the
 * current one; otherwise it stores the value and calls an invalidation method on the base context.
 * NumGenerations and IncludeSpouses call InvalidateItems, and all the other settings call
 * InvalidateLayout. The constructor is protected, so only derived contexts create it.
 */
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;
using System;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
    public class OutlineCommonContext : BaseReportContext
    {
        /// <summary>
        /// The number of indent characters that make one level. OutlineCommonSource divides an
        /// item's IndentString length by this value, so it must be nonzero when the document is
        /// rendered.
        /// </summary>
        private int _numberOfCharactersPerIndent;
        private string _indentCharacter;

        private int _numGenerations;
        private int _startingGenerationNumber;
        /// <summary>
        /// Starts true, while the other flags start false.
        /// </summary>
        private bool _includeGenNumber = true;
        private int _numberOfBlanksLinesBetweenIndividuals;
        private bool _includeBirthDeathInfo;
        private bool _includeSpouses;

        public int NumberOfCharactersPerIndent
        {
            get { return this._numberOfCharactersPerIndent; }
            set
            {
                if (this._numberOfCharactersPerIndent == value)
                    return;
                this._numberOfCharactersPerIndent = value;
                this.InvalidateLayout();
            }
        }

        public string IndentCharacter
        {
            get { return this._indentCharacter; }
            set
            {
                // A null or empty value is stored as a single space, so after the first set the
                // property never holds null or empty; before any set it is null.
                var newValue = value;
                if (String.IsNullOrEmpty(value))
                    newValue = " ";
                
                if (this._indentCharacter == newValue)
                    return;
                this._indentCharacter = newValue;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// Calls InvalidateItems rather than InvalidateLayout, unlike the display settings below.
        /// </summary>
        public int NumGenerations
        {
            get { return this._numGenerations; }
            set
            {
                if (this._numGenerations == value)
                    return;
                this._numGenerations = value;
                this.InvalidateItems();
            }
        }

        public int StartingGenerationNumber
        {
            get { return this._startingGenerationNumber; }
            set
            {
                if (this._startingGenerationNumber == value)
                    return;
                this._startingGenerationNumber = value;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// When false, person lines show no generation number; spouse and child marks stay.
        /// </summary>
        public bool IncludeGenNumber
        {
            get { return this._includeGenNumber; }
            set
            {
                if (this._includeGenNumber == value)
                    return;
                this._includeGenNumber = value;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// Also read by OutlineCommonItem.ItemSpacing, which multiplies it by the body font size.
        /// The source raises it to at least one for the gap between generations.
        /// </summary>
        public int NumberOfBlanksLinesBetweenIndividuals
        {
            get { return this._numberOfBlanksLinesBetweenIndividuals; }
            set
            {
                if (this._numberOfBlanksLinesBetweenIndividuals == value)
                    return;
                this._numberOfBlanksLinesBetweenIndividuals = value;
                this.InvalidateLayout();
            }
        }

        public bool IncludeBirthDeathInfo
        {
            get { return this._includeBirthDeathInfo; }
            set
            {
                if (this._includeBirthDeathInfo == value)
                    return;
                this._includeBirthDeathInfo = value;
                this.InvalidateLayout();
            }
        }

        public bool IncludeSpouses
        {
            get { return this._includeSpouses; }
            set
            {
                if (this._includeSpouses == value)
                    return;
                this._includeSpouses = value;
                this.InvalidateItems();
            }
        }


        /// <summary>
        /// Passes the data service straight to the base context.
        /// </summary>
        protected OutlineCommonContext(TaldaTor.Shared.Interfaces.IDataService ds)
            : base(ds)
        {
        }
    }
}

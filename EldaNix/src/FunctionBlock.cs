namespace EldaNix
{
    public class FunctionBlock
    {
        
        /// <summary>
        /// At most 199 entries per block: entries run 1 to 199, and on reaching 200 the next block
        /// starts.
        /// </summary>
        private int iDefault_FB_Entry = 200;
        private int iFunctionBlock = 1;
        private int ilonWorksEntryFB = 1;

        public int GetDefaultFB_Entry()
        {
            return iDefault_FB_Entry;
        }

        public int GetFB()
        {
            return iFunctionBlock;
        }

        public int GetLonEntryFB()
        {
            return ilonWorksEntryFB;
        }

        /// <summary>
        /// Returns the current entry and then moves forward. For example, after handing out 199,
        /// the block goes up by one and the entry goes back to 1.
        /// </summary>
        public int GetNewLonEntryFB()
        {
            int ilonEntryFB;

            //Presa da ilonWorksEntryFB il valore dell'hanlder per quella scheda
            ilonEntryFB = ilonWorksEntryFB;

            //incrementato per la funzione successiva
            ilonWorksEntryFB++;

            //controllo che il massimo numero di entry per scheda non sia stato raggiunto
            if (ilonWorksEntryFB >= iDefault_FB_Entry)
            {
                //in tal caso passo alla scheda successiva, settando il primo entry handler 
                iFunctionBlock++;
                ilonWorksEntryFB = 1;
            }
            return ilonEntryFB;
        }

        /// <summary>
        /// Forces a new block even when the current one still has free entries.
        /// </summary>
        public void SetNewFB()
        {
            iFunctionBlock++;
            ilonWorksEntryFB = 1;
        }
    }
}

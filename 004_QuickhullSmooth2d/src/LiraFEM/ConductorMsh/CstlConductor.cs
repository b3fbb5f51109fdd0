using System;
using System.Collections.Generic;

namespace mshConductor
{
    class CstlConductor
    {
        List<mshElement> ElementArr;
        mshConductorLeng leng;

        public List<mshNode> NodeArr;
        public List<ElementLira> ElementLiraArr;
        public List<String> ErrorArr;

        public CstlConductor(mshConductorLeng l)
        {
            ErrorArr = new List<String>();
            ElementLiraArr = new List<ElementLira>();
            NodeArr = new List<mshNode>();
            ElementArr = new List<mshElement>();
            leng = l;
        }

        public Boolean WriteFile(String path)
        {
            return false;
        }

        private Boolean convertMshToLiraElement()
        {
            Int32 k;
            for (k = 0; k < ElementArr.Count; k++)
            {
                ElementLira ll;
                ll = ElementArr[k].getElementLira();
                if (!ll.korrekt)
                {
                    ErrorArr.Add(ll.msgErr);
                }
                else
                {
                    ElementLiraArr.Add(ll);
                }
            }
            return true;
        }
    }
}

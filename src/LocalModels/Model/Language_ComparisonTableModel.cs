/*
 * Wraps a private Language_ComparisonTableModelImpl, created along with the model, and passes
 * lookups by integer id and requests for all rows straight through to it unchanged.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Language_ComparisonTableModel {

        private Language_ComparisonTableModelImpl modelImpl = new Language_ComparisonTableModelImpl();

        public Language_ComparisonTable GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Language_ComparisonTable> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

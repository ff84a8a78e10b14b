/*
 * Wraps a private Gift_Sheet1ModelImpl, created along with the model, and forwards lookups by
 * integer id and the all-rows request to it unchanged.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Gift_Sheet1Model {

        private Gift_Sheet1ModelImpl modelImpl = new Gift_Sheet1ModelImpl();

        public Gift_Sheet1 GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Gift_Sheet1> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

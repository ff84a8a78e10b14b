/*
 * Wraps a private Timegift_configModelImpl, created along with the model, and passes lookups by
 * integer id and requests for all rows straight through to it.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Timegift_configModel {

        private Timegift_configModelImpl modelImpl = new Timegift_configModelImpl();

        public Timegift_config GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Timegift_config> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

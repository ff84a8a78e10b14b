/*
 * Wraps a private Cannon_configModelImpl, created along with the model, and passes lookups by
 * integer id and requests for all rows straight through to it.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Cannon_configModel {

        private Cannon_configModelImpl modelImpl = new Cannon_configModelImpl();

        public Cannon_config GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Cannon_config> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

/*
 * Wraps a private Cannon_wave2ModelImpl, created along with the model, and passes lookups by
 * integer id and requests for all rows straight through to it.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Cannon_wave2Model {

        private Cannon_wave2ModelImpl modelImpl = new Cannon_wave2ModelImpl();

        public Cannon_wave2 GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Cannon_wave2> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

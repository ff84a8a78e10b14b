/*
 * Wraps a private Cannon_waveModelImpl, created along with the model, and forwards lookups by
 * integer id and the all-rows request to it unchanged.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Cannon_waveModel {

        private Cannon_waveModelImpl modelImpl = new Cannon_waveModelImpl();

        public Cannon_wave GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Cannon_wave> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

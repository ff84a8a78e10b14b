/*
 * Wraps a private Timegift_TimeModelImpl, created along with the model, and passes lookups by
 * integer id and requests for all rows straight through to it.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Timegift_TimeModel {

        private Timegift_TimeModelImpl modelImpl = new Timegift_TimeModelImpl();

        public Timegift_Time GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Timegift_Time> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}

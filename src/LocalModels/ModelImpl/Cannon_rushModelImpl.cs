/*
 * Gives LocalModel a fresh Cannon_rush as its bean builder and keys each Cannon_rush row by its ID
 * field as an Int32.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Cannon_rushModelImpl : LocalModel<Cannon_rush, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Cannon_rush();
        }
        protected override int GetBeanKey(Cannon_rush bean) {
            return bean.ID;
        }
    }

}
